/*
 * Reward dialog with a message and one continue callback. Continue calls the base Close so the
 * callback survives long enough to run, then clears it, so it runs at most once.
 */
using UnityEngine;

public class UIDialog_AdReward : PTUIDialogBase
{
	public delegate void OnButtonPressed();

	[SerializeField]
	protected PTTextMeshPro m_messageLabel;
	
	private OnButtonPressed m_onContinuePressed;
	
	public override void Close()
	{
		base.Close();
		m_onContinuePressed = null;
	}
	
	public void SetMessage(string message)
	{
		m_messageLabel.text = message;
	}

	public void SetOnContinuePressed(OnButtonPressed onPressed)
	{
		m_onContinuePressed = onPressed;
	}

	public void Continue()
	{
		base.Close();
		
		if (m_onContinuePressed != null)
		{
			m_onContinuePressed();
			m_onContinuePressed = null;
		}
	}
}
