using UnityEngine;

/// <summary>
/// One stage of a tutorial: the tutorial enters it once, processes it each frame until it
/// succeeds, then exits it. A stage that fails aborts its tutorial.
/// </summary>
public class PTTutorialStage : MonoBehaviour
{
	private enum EResult
	{
		Running,
		Succeeded,
		Failed,
	}

	[HideInInspector]
	public PTTutorial m_parentTutorial;

	private EResult m_eResult = EResult.Running;

	public virtual void OnEnter()
	{
		m_eResult = EResult.Running;
	}

	/// <summary>
	/// True once the stage has succeeded.
	/// </summary>
	public virtual bool Process(float fTimeStep)
	{
		return GetStageIsCompleted();
	}

	public virtual void OnExit()
	{
	}

	/// <summary>
	/// Undoes what the stage shows when its tutorial stops early.
	/// </summary>
	public virtual void Hide()
	{
	}

	protected virtual void OnSucceeded()
	{
		m_eResult = EResult.Succeeded;
	}

	protected virtual void OnFailed()
	{
		m_eResult = EResult.Failed;
	}

	public bool GetStageIsCompleted()
	{
		return m_eResult == EResult.Succeeded;
	}

	public bool GetStageHasFailed()
	{
		return m_eResult == EResult.Failed;
	}
}
