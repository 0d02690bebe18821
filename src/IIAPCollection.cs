/// <summary>
/// The IAP catalogue as PTIAPs reads it.
/// </summary>
public interface IIAPCollection
{
	int GetNumItems();
	PTIAPItem GetPTIAPItem(int index);
}
