/*
 * Marks every listed UI Image dirty so it rebuilds, either when AnimEvent_UpdateSprites is called
 * or on every frame while m_runEveryFrame is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PTAnimEvent_UpdateSprites : MonoBehaviour
{
	protected Animation m_anim;

	[SerializeField]
	protected Image[] m_animatedImages;

	[SerializeField]
	protected bool m_runEveryFrame;

	void Awake()
	{
		m_anim = GetComponent<Animation>();
	}

	public void AnimEvent_UpdateSprites()
	{   
		if (m_animatedImages != null)
		{
			for (int i = 0; i < m_animatedImages.Length; i++)
			{
				m_animatedImages[i].SetAllDirty();
			}
		}
	}

	void Update()
	{
		if (m_runEveryFrame)
		{
			AnimEvent_UpdateSprites();
		}
	}
}
