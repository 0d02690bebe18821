/// <summary>
/// The shop screen listing the packs of one type.
/// </summary>
public class UIScreen_ShopPackDetails : UIFrontEndScreen
{
	public enum ShopLayoutModes
	{
		StandardScroll,
		Grid,
	}

	private static FB_IAPItem.IAPType s_filter = FB_IAPItem.IAPType.Deal;

	/// <summary>
	/// The type of packs the screen lists next.
	/// </summary>
	public static void SetFilter(FB_IAPItem.IAPType filter)
	{
		s_filter = filter;
	}

	public static FB_IAPItem.IAPType GetFilter()
	{
		return s_filter;
	}
}
