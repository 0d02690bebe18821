/*
 * Runs a LevelActionList's actions one after another. The head action is processed with the frame
 * time and removed once it reports done. A sequencer starts in Waiting and moves to Processing on
 * Begin, which is called by hand or by a key-event subscription made in Start. It ends in
 * Finished, which nothing in this class leaves, so each sequencer runs once.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------------
public class LevelActionSequencer : MonoBehaviour
{
	const float k_fHandleSize = 0.75f;
	const float k_fHandleSpacing = 0.35f;

	protected enum EState
	{
		Waiting					= 0,
		Processing,
		Finished,
	}

	[SerializeField] protected LevelActionList m_LevelActionList;
	public SequencerTrigger m_Trigger = SequencerTrigger.ManualStart;

	public string Notes;
	public string m_KeyEventListenerID = string.Empty;
	public string m_KeyEventID = string.Empty;

	protected EState		m_eState = EState.Waiting;

	private bool	m_bKeyEventSubscribed = false;
	/// <summary>
	/// A static counter that makes each subscription reference string distinct across all
	/// sequencers.
	/// </summary>
	private static int s_iKeyEventSubID = 0;
	protected bool	m_IsDone = true;
	List<LevelAction> m_ProcessingActions = new List<LevelAction>();

	private string m_KeyEventSubscriptionRef = string.Empty;

	//**********************
	public virtual void Start()
	{
		if( m_Trigger == SequencerTrigger.KeyEvent )
		{
			SubscribeToKeyEvent();
		}
	}

	/// <summary>
	/// A key event subscription still waiting is dropped with the sequencer.
	/// </summary>
	void OnDestroy()
	{
		UnsubscribeFromKeyEvent();
	}

	public bool IsProcessing { get { return m_eState == EState.Processing; } }
	public bool IsFinished { get { return m_eState == EState.Finished; } }

	//Level action sequence starts the level process when the level starts
	//*****************
	public virtual void Begin()
	{
		// Begin is ignored unless the state is Waiting, so repeated calls or key events cannot
		// restart the sequence.
		if( m_eState == EState.Waiting )
		{
			m_eState = EState.Processing;
			m_IsDone = false;
			m_ProcessingActions.Clear();
			m_ProcessingActions = m_LevelActionList.GetLevelActions();
		}
	}
	//-------------------------------------
	
	//advance
	//*****************
	public virtual void Update()
	{
		if( m_eState == EState.Processing )
		{
			m_IsDone = false;
			// Only the head action runs; an empty list finishes at once.
			if( m_ProcessingActions.Count > 0 )
			{
				LevelAction CurAction = m_ProcessingActions[ 0 ];

				//process...
				if( CurAction.InternalProcess( Time.deltaTime ) )
				{
					// The next action starts on the following frame, not in this one.
					m_ProcessingActions.Remove( CurAction );
				}
			}
				
			//if no actions left, we are done...
			if( m_ProcessingActions.Count <= 0 )
			{
				m_IsDone = true;
				m_eState = EState.Finished;
			}
		}
	}

	public List<LevelAction> GetLevelActions()
	{
		// Creates an empty list when none is assigned, so this call never reads through a null
		// list.
		if(m_LevelActionList == null) m_LevelActionList = new LevelActionList();
		return m_LevelActionList.GetLevelActions();
	}
	
	public void OnKeyEvent(object target, string param="")
	{
		//Start the sequencer off...
		if(m_Trigger == SequencerTrigger.KeyEvent)
		{
			Begin();
			// Unsubscribes right after starting, so one subscription starts the sequence only
			// once.
			UnsubscribeFromKeyEvent();
		}
	}

	private void UnsubscribeFromKeyEvent()
	{
		if(m_bKeyEventSubscribed)
		{
			KeyEventManager.GetInstance().GetListenerByID(m_KeyEventListenerID).MarkUnsubscribe(m_KeyEventID, m_KeyEventSubscriptionRef, m_KeyEventListenerID);
			m_bKeyEventSubscribed = false;
		}
	}
	
	private void SubscribeToKeyEvent()
	{
		if(m_bKeyEventSubscribed == false)
		{
			KeyEventSub_Cue sub = new KeyEventSub_Cue();
			sub.SetEventID(m_KeyEventID);
			
			//Subscribe...
			m_KeyEventSubscriptionRef = "LevelActionSequencer["+"KE"+(s_iKeyEventSubID++)+"]";
			// The same handler fills both notify slots. The reference string is passed by ref and
			// kept for MarkUnsubscribe.
			KeyEventManager.GetInstance().GetListenerByID(m_KeyEventListenerID).Subscribe( sub, new KeyEventListener.OnNotify(OnKeyEvent), new KeyEventListener.OnNotify( OnKeyEvent), ref m_KeyEventSubscriptionRef);
			m_bKeyEventSubscribed = true;
		}
	}
}
