using UnityEngine;

/// <summary>
/// Base of the dialogs: open shows the object, close hides it; the result is the index of the
/// button that closed it (0 for A, 1 for B, 2 for C), or -1.
/// </summary>
public class PTUIDialogBase : MonoBehaviour
{
	protected bool m_bOpen = false;
	protected int m_result = -1;
	protected PTUIDialogDefinition m_definition = null;

	public virtual void Open()
	{
		m_result = -1;
		m_bOpen = true;
		gameObject.SetActive(true);
	}

	public virtual void Open(PTUIDialogDefinition definition)
	{
		m_definition = definition;
		Open();
	}

	public virtual void Close()
	{
		m_bOpen = false;
		gameObject.SetActive(false);
	}

	public bool IsOpen()
	{
		return m_bOpen;
	}

	public int GetResult()
	{
		return m_result;
	}
}
