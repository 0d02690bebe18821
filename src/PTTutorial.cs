using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial (named by its object): Show runs its child stages in order, one at a time, each
/// frame; a failed stage aborts it, and it completes after its last stage.
/// </summary>
public class PTTutorial : MonoBehaviour
{
	protected bool m_abortFlowActive = false;

	private List<PTTutorialStage> m_stages = new List<PTTutorialStage>();
	private int m_iStage = -1;
	private bool m_bStageEntered = false;
	private bool m_bRunning = false;

	public bool IsRunning()
	{
		return m_bRunning;
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		m_stages = new List<PTTutorialStage>(GetComponentsInChildren<PTTutorialStage>(true));
		foreach (PTTutorialStage stage in m_stages)
		{
			stage.m_parentTutorial = this;
		}
		m_abortFlowActive = false;
		m_iStage = 0;
		m_bStageEntered = false;
		m_bRunning = true;
	}

	void Update()
	{
		if (m_bRunning)
		{
			Process(Time.deltaTime);
		}
	}

	/// <summary>
	/// Runs the current stage for one frame: its OnEnter the first time, then its Process; on
	/// success it is exited and the next stage follows next frame.
	/// </summary>
	public virtual void Process(float fTimestep)
	{
		if (!m_bRunning)
		{
			return;
		}
		PTTutorialStage stage = m_stages[m_iStage];
		if (!m_bStageEntered)
		{
			m_bStageEntered = true;
			stage.OnEnter();
		}
		bool bCompleted = !stage.GetStageHasFailed() && stage.Process(fTimestep);
		if (stage.GetStageHasFailed())
		{
			OnAbort();
			return;
		}
		if (bCompleted)
		{
			stage.OnExit();
			m_bStageEntered = false;
			if (++m_iStage >= m_stages.Count)
			{
				m_bRunning = false;
				OnCompleted();
			}
		}
	}

	public virtual void OnCompleted()
	{
		m_bRunning = false;
		Debug.Log("Tutorial completed: " + gameObject.name);
	}

	/// <summary>
	/// Stops the tutorial and hides every stage it has entered.
	/// </summary>
	public virtual void OnAbort()
	{
		m_abortFlowActive = true;
		m_bRunning = false;
		for (int i = 0; i <= m_iStage && i < m_stages.Count; i++)
		{
			m_stages[i].Hide();
		}
		Debug.Log("Tutorial aborted: " + gameObject.name);
	}
}
