using UnityEngine;

/// <summary>
/// The blur behind dialogs, on the game or the UI layer.
/// </summary>
public class ScreenBlur2 : MonoBehaviour
{
	public enum EBlurLayer
	{
		Game,
		UI,
	}

	public EBlurLayer m_layer = EBlurLayer.UI;
}
