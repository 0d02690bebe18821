/*
 * Confirmation dialog with a message and optional callbacks for its positive and negative buttons;
 * Close clears both callbacks.
 */
using UnityEngine;

public class UIDialog_AdConfirmation : PTUIDialogBase
{
	
	public delegate void OnButtonPressed();

	[SerializeField]
	protected PTTextMeshPro m_messageLabel;
	
	private OnButtonPressed m_onPositiveButton;
	private OnButtonPressed m_onNegativeButton;

	public override void Close()
	{
		base.Close();

		m_onPositiveButton = null;
		m_onNegativeButton = null;
	}
	
	public void SetMessage(string message)
	{
		m_messageLabel.text = message;
	}

	public void SetOnPositiveButton(OnButtonPressed onPositiveButton)
	{
		m_onPositiveButton = onPositiveButton;
	}

	public void SetOnNegativeButton(OnButtonPressed onNegativeButton)
	{
		m_onNegativeButton = onNegativeButton;
	}

	public void Continue()
	{
		// Continue and Cancel call the base Close, not the override, so the callbacks are still
		// set and the chosen one can run after the dialog closes.
		base.Close();

		if (m_onPositiveButton != null)
		{
			m_onPositiveButton();
		}
	}

	public void Cancel()
	{
		base.Close();

		if (m_onNegativeButton != null)
		{
			m_onNegativeButton();
		}
	}
}
