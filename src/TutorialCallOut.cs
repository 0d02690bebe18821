using UnityEngine;

/// <summary>
/// A call-out pointing at part of a screen; at most one is shown at a time.
/// </summary>
public class TutorialCallOut : MonoBehaviour
{
	private static TutorialCallOut s_current;

	void OnEnable()
	{
		s_current = this;
	}

	/// <summary>
	/// Hides the call-out that is showing, if any.
	/// </summary>
	public static void CloseCurrent()
	{
		if (s_current != null)
		{
			s_current.gameObject.SetActive(false);
			s_current = null;
		}
	}
}
