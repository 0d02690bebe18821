using UnityEngine;

/// <summary>
/// Weighted random choices.
/// </summary>
public static class PTProbability
{
	/// <summary>
	/// An index picked with chance in proportion to its weight, or -1 when no weight is above 0.
	/// </summary>
	public static int Random(float[] weights)
	{
		float total = 0.0f;
		foreach (float weight in weights)
		{
			total += Mathf.Max(weight, 0.0f);
		}
		if (total <= 0.0f)
		{
			return -1;
		}
		float roll = UnityEngine.Random.Range(0.0f, total);
		for (int i = 0; i < weights.Length; i++)
		{
			float weight = Mathf.Max(weights[i], 0.0f);
			if (weight > 0.0f && roll < weight)
			{
				return i;
			}
			roll -= weight;
		}
		for (int i = weights.Length - 1; i >= 0; i--)
		{
			if (weights[i] > 0.0f)
			{
				return i;
			}
		}
		return -1;
	}
}
