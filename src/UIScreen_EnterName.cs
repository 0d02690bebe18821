/*
 * Name-entry screen used both for the first entry and for renaming, chosen by a static flag set
 * through SetIsRenaming before the screen is entered. In rename mode it shows rename buttons,
 * remembers the current name for CancelRename, and reveals the hidden elements at once. In
 * first-time mode, Update keeps those elements hidden until a dialog has opened and then closed.
 * Exit clears the rename flag, or, after a first entry, marks name entry done, locks the customise
 * screen to NoExit, and records the chosen name for analytics.
 */
using UnityEngine;

// This is where the player enters their name
public class UIScreen_EnterName : UIFrontEndScreen
{
    /// <summary>
    /// Steps of the first-time flow: wait for a dialog to appear, then wait until no dialog is
    /// active.
    /// </summary>
    private enum State
    {
        WaitFirstPopupsOpen,
        WaitFirstPopupsClose,
        Done
    }

    [SerializeField] private GameObject m_hiddenElements = null;
    [SerializeField] private KnightNameInput m_knightNameInput = null;
    [SerializeField] GameObject             m_buttonsFirstTime;
    [SerializeField] GameObject             m_buttonsRename;
    private State       m_state = State.WaitFirstPopupsOpen;
    /// <summary>
    /// Static, so it outlasts the screen instance. Exit resets it, so each rename needs a fresh
    /// SetIsRenaming call.
    /// </summary>
    static bool         s_isRenaming = false;
    /// <summary>
    /// Only filled in rename mode; CancelRename writes it back.
    /// </summary>
    string              m_prevName = string.Empty;

    public static void  SetIsRenaming() { s_isRenaming = true; }

    public override void Enter()
    {
        m_buttonsFirstTime.SetActive(!s_isRenaming);
        m_buttonsRename.SetActive(s_isRenaming);

        if (s_isRenaming)
        {
            m_prevName = GameData.GetInstance().GetPlayerData().GetKnightName();
            m_hiddenElements.SetActive(true);
            m_state = State.Done;
        }
        else
        {
            m_hiddenElements.SetActive(false);
            m_state = State.WaitFirstPopupsOpen;
        }
    }

    private void    Update()
    {
        // With interventions disabled, the elements are shown every frame and the state machine is
        // skipped.
        if (GameData.GetInstance().InterventionsDisabled )
        {
            m_hiddenElements.SetActive(true);
            return;
        }

        switch (m_state)
        {
            case State.WaitFirstPopupsOpen:
                // If no dialog is ever seen active, the state never advances and the hidden
                // elements stay hidden.
                if (PTUIDialogManager.IsDialogActive())
                {
                    m_state = State.WaitFirstPopupsClose;
                }
                break;
            case State.WaitFirstPopupsClose:
                if (!PTUIDialogManager.IsDialogActive())
                {
                    m_hiddenElements.SetActive(true);
                    m_state = State.Done;
                }
                break;

            case State.Done:
                break;
        }
    }

    public void CancelRename()
    {
        // Restores the name captured in Enter, discarding whatever was typed.
        GameData.GetInstance().GetPlayerData().SetKnightName(m_prevName);
        BackEnd.GetInstance().CheckForUserNameUpdate(false);
        UIActions.GetInstance().GoToPreviousScreen();
    }

    public void AcceptRename()
    {
        BackEnd.GetInstance().CheckForUserNameUpdate(false);
        UIActions.GetInstance().GoToPreviousScreen();
    }


    public override void Exit()
    {
        if (s_isRenaming)
        {
            s_isRenaming = false;
        }
        else
        {
            // First-time path only; renames skip these steps.
            GameDataPlayer gdp = GameData.GetInstance().GetPlayerData();
            gdp.SetDoneNameEntry();
            UIActions.GetInstance().SetCustomiseScreenMode(CustomiseScreenMode.NoExit);

            Analytics.GetCastedInstance().RecordEvent_NameUpdated(
                gdp.GetKnightName());
        }

        base.Exit();
    }
}
