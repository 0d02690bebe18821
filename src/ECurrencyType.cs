/// <summary>
/// The two currencies: soft (ore, earned) and hard (gold, bought).
/// </summary>
public enum ECurrencyType
{
	Soft,
	Hard,
}
