/*
 * Scales the object each frame between 0.9 and 1.0 of its normal size, along a sine wave whose
 * rate is m_pulseSpeed.
 */
using UnityEngine;

public class PTPulseObject : MonoBehaviour {

    [SerializeField]
    private float m_pulseSpeed = 6.0f;


    void Awake()
    {
        transform.localScale = Vector3.one;
    }

    void Update ()
    {
        transform.localScale = Vector3.one * (1.0f + ((-0.05f) + Mathf.Sin(Time.time * m_pulseSpeed) * 0.05f));
    }
}
