using UnityEngine;

/// <summary>
/// A pooled piece of debris thrown out by an explosion; it flies with the extra velocity it was given.
/// </summary>
public class ExplosionDebris : PTPoolable
{
	private Vector3 m_vCustomAdditionalVelocity = Vector3.zero;

	public void SetCustomAdditionalVelocity(Vector3 velocity)
	{
		m_vCustomAdditionalVelocity = velocity;
	}

	void Update()
	{
		transform.position += m_vCustomAdditionalVelocity * Time.deltaTime;
	}
}
