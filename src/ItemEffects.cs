using System.Collections.Generic;

/// <summary>
/// The effects active on the player (from boosts and items), as fractions: 0.1 is ten per cent.
/// </summary>
public class ItemEffects
{
	private static ItemEffects s_instance;

	private Dictionary<EItemEffectType, float> m_effects = new Dictionary<EItemEffectType, float>();

	public static ItemEffects GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new ItemEffects();
		}
		return s_instance;
	}

	/// <summary>
	/// 0 when the effect is not active.
	/// </summary>
	public float GetItemEffectPercentage(EItemEffectType effect)
	{
		float value;
		return m_effects.TryGetValue(effect, out value) ? value : 0.0f;
	}
}
