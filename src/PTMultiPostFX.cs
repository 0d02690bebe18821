using UnityEngine;

/// <summary>
/// The camera's post effects, set from a configuration.
/// </summary>
public class PTMultiPostFX : MonoBehaviour
{
	private PTMultiPostFXConfig m_config;

	public void ApplyConfig(PTMultiPostFXConfig config)
	{
		m_config = config;
	}
}
