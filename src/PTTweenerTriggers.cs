using UnityEngine;




// Base class, don't use this
[System.Serializable]
public abstract class PTTweenerTrigger
{
	/// <summary>
	/// Raw progress from 0 to 1. The trigger fires once the value reaches or passes it.
	/// </summary>
	public float AtProgress = 0;
	
	/// <summary>
	/// Set again by the tweener on every Play and each looping pass, and cleared when the trigger fires.
	/// </summary>
	[HideInInspector]
	public bool Pending = true;
	
	
	public abstract void TriggerNow();
}





// Play a sound from the PTAudio system
[System.Serializable]
public class PTTweenerTriggerSFX : PTTweenerTrigger
{
	public string m_clipID = string.Empty;
	public float m_volume = 1;
	
	
	public override void TriggerNow ()
	{
		PTAudio.GetInstance().Play2D(m_clipID, m_volume);
	}
}





// Play a particle system
[System.Serializable]
public class PTTweenerTriggerPFX : PTTweenerTrigger
{
	public ParticleSystem m_particleSystem;
	
	
	public override void TriggerNow ()
	{
		if (m_particleSystem != null)
			m_particleSystem.Play();
	}
}
