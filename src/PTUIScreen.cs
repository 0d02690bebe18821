using UnityEngine;

/// <summary>
/// Base of the UI screens. The screen manager drives them: InternalInit once, then for each visit
/// InternalEnter (BeginEnter), Enter once shown, Process every frame while shown, InternalBeginExit
/// and Exit. A screen's id is its object's name.
/// </summary>
public class PTUIScreen : MonoBehaviour
{
	protected PTUIScreenState m_eScreenState = PTUIScreenState.Inactive;

	public string GetName()
	{
		return gameObject.name;
	}

	public PTUIScreenState GetState()
	{
		return m_eScreenState;
	}

	public virtual void InternalInit()
	{
		gameObject.SetActive(false);
	}

	public virtual void InternalEnter(PTUIScreenActivate eScreenActivate)
	{
		gameObject.SetActive(true);
		m_eScreenState = PTUIScreenState.Entering;
		BeginEnter();
	}

	public virtual void InternalEnterDone()
	{
		m_eScreenState = PTUIScreenState.Active;
		Enter();
	}

	public virtual void InternalBeginExit(PTUIScreenActivate eScreenActivate, PTUIScreen nextScreen)
	{
		m_eScreenState = PTUIScreenState.Exiting;
	}

	public void InternalExitDone()
	{
		Exit();
		m_eScreenState = PTUIScreenState.Inactive;
		gameObject.SetActive(false);
	}

	public virtual void BeginEnter()
	{
	}

	public virtual void Enter()
	{
	}

	public virtual void Process(float fTimeStep)
	{
	}

	public virtual void Exit()
	{
	}
}
