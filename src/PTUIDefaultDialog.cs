using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog that shows a definition: title, message and up to three buttons from its string ids.
/// A pressed button closes the dialog and runs the definition's event for it.
/// </summary>
public class PTUIDefaultDialog : PTUIDialogBase
{
	[SerializeField] private PTTextMeshPro m_title;
	[SerializeField] private PTTextMeshPro m_message;
	[SerializeField] private Button m_buttonA;
	[SerializeField] private Button m_buttonB;
	[SerializeField] private Button m_buttonC;
	[SerializeField] private PTTextMeshPro m_buttonALabel;
	[SerializeField] private PTTextMeshPro m_buttonBLabel;
	[SerializeField] private PTTextMeshPro m_buttonCLabel;

	void Awake()
	{
		m_buttonA.onClick.AddListener(PressButtonA);
		m_buttonB.onClick.AddListener(PressButtonB);
		m_buttonC.onClick.AddListener(PressButtonC);
	}

	public override void Open(PTUIDialogDefinition definition)
	{
		base.Open(definition);

		m_title.text = GameText.Get(definition.GetTitleStringID());
		string message = GameText.Get(definition.GetMessageStringID());
		string extended = definition.GetExtendedMessage();
		if (!string.IsNullOrEmpty(extended))
		{
			message = string.IsNullOrEmpty(message) ? extended : message + "\n" + extended;
		}
		m_message.text = message;

		UpdateButtons();
	}

	/// <summary>
	/// Replaces the message with a string that may hold the extra text at "{0}".
	/// </summary>
	public void SetMessage(string stringID, string extra)
	{
		m_message.text = string.Format(GameText.Get(stringID), extra);
	}

	/// <summary>
	/// Shows button B with that label (an empty id shows it blank).
	/// </summary>
	public void EnableButtonB(string stringID)
	{
		m_buttonB.gameObject.SetActive(true);
		m_buttonBLabel.text = GameText.Get(stringID);
	}

	/// <summary>
	/// Shows the definition's message again, after it changed.
	/// </summary>
	public void UpdateMessage()
	{
		m_message.text = GameText.Get(m_definition.GetMessageStringID());
	}

	/// <summary>
	/// Shows the definition's buttons again, after they changed.
	/// </summary>
	public void UpdateButtons()
	{
		SetUpButton(m_buttonA, m_buttonALabel, m_definition.GetButtonAStringID());
		SetUpButton(m_buttonB, m_buttonBLabel, m_definition.GetButtonBStringID());
		SetUpButton(m_buttonC, m_buttonCLabel, m_definition.GetButtonCStringID());
	}

	/// <summary>
	/// A button with no string id is hidden.
	/// </summary>
	private void SetUpButton(Button button, PTTextMeshPro label, string stringID)
	{
		bool shown = !string.IsNullOrEmpty(stringID);
		button.gameObject.SetActive(shown);
		if (shown)
		{
			label.text = GameText.Get(stringID);
		}
	}

	public void PressButtonA()
	{
		ButtonPressed(0);
		m_definition.PressButtonA();
	}

	public void PressButtonB()
	{
		ButtonPressed(1);
		m_definition.PressButtonB();
	}

	public void PressButtonC()
	{
		ButtonPressed(2);
		m_definition.PressButtonC();
	}

	private void ButtonPressed(int index)
	{
		m_result = index;
		Close();
	}
}
