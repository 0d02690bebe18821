/*
 * Public handlers let outside calls activate an effect or trigger a scenery item by array index,
 * play a listed sound, destroy this object or start target locking on a child missile launcher.
 * PTAnimSFX pairs a sound ID with the volume and transform handed to PTAudio.
 */
using System.Collections.Generic;
using UnityEngine;


public class PTAnimationEventTrigger : MonoBehaviour {

    public GameObject[] m_VFX;
    public GameObject[] m_destructibles;
    public List<PTAnimSFX> m_SFX = new List<PTAnimSFX>();
    private NPCMissileLauncher m_Carapace;
	
	public void Awake(){
		// Looked up once here; WeaponFire does nothing if no launcher is found among the children.
		m_Carapace = GetComponentInChildren<NPCMissileLauncher>();
	}

	public void ActivateVFX(int vfx)
    {
        m_VFX[vfx].SetActive(true);
    }

    public void TriggerDestructable(int i)
    {
        AttackableSceneryItem sceneryItem = m_destructibles[i].GetComponent<AttackableSceneryItem>();
        if (sceneryItem != null)
        {
            sceneryItem.Trigger(null);
        }
    }
    
    public void DestroyMe()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public void AnimEventAudio(int i)
    {
        PTAudio.GetInstance().Play(m_SFX[i].ID, Vector3.zero, m_SFX[i].Volume, false, m_SFX[i].transform, false );
    }

    public void WeaponFire(string str) {
		// update weapons for firing
		if( str == "Carapace" && m_Carapace != null )
		{
			m_Carapace.BeginTargetLocking();
		}
    }

}

[System.Serializable] public class PTAnimSFX{
	public string ID;
	public Transform transform;
	public float Volume=1;
}
