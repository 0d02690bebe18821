using UnityEngine;

/// <summary>
/// The shared UI icons: each wargear sub type's small icon and its background, indexed by sub type.
/// </summary>
public class UIIcons : MonoBehaviour
{
	private static UIIcons s_instance;

	[SerializeField] private Sprite[] m_wargearIconsSmall;
	[SerializeField] private Sprite[] m_wargearIconBackgroundsSmall;

	public static UIIcons GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	public Sprite GetWargearIconSmall(ItemSubType subType, bool background)
	{
		Sprite[] icons = background ? m_wargearIconBackgroundsSmall : m_wargearIconsSmall;
		return icons[(int)subType];
	}
}
