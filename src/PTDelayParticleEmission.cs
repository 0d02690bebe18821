/*
 * Starts every assigned particle system playing with emission switched off each time the component
 * is enabled, then waits a set number of frames before activating each system's GameObject and
 * turning emission on. One coroutine started from OnEnable carries out the whole sequence.
 */
using UnityEngine;
using System.Collections;

public class PTDelayParticleEmission : MonoBehaviour
{
    [SerializeField]
    ParticleSystem[] m_particleSystems;
    [SerializeField]
    int m_delayFrameCount = 3;

    void OnEnable()
    {

        StartCoroutine(DelayedParticleEmission(m_delayFrameCount));

    }

    IEnumerator DelayedParticleEmission(int frames)
    {

        if (m_particleSystems != null && m_particleSystems.Length > 0)
        {
            foreach (ParticleSystem ps in m_particleSystems)
            {
                ps.enableEmission = false;
                ps.Play();
                ps.enableEmission = false;
            }
        }

        // Each `yield return null` waits one frame, so the default of 3 turns emission on three
        // frames later. A count of zero or less skips the wait.
        for (int i = 0; i < frames; ++i)
        {
            yield return null;
        }

        if (m_particleSystems != null && m_particleSystems.Length > 0)
        {
            foreach (ParticleSystem ps in m_particleSystems)
            {
                ps.gameObject.SetActive(true);
                ps.enableEmission = true;
            }
        }
    }
}
