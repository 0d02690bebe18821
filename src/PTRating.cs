/// <summary>
/// A lazily created singleton that loads the player's rating state from saved settings and writes
/// rating choices back into them. GetInstance loads the rated flag and the decline count once, and
/// each later change updates the settings and requests a save.
/// </summary>
public class PTRating
{
    private bool m_userHasRated = false;
    private int m_userHasRefusedToRateCount = 0;

    private static PTRating m_instance = null;

    public PTRating()
    {
    }

    public static PTRating GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new PTRating();
            m_instance.Init();
        }

        return m_instance;
    }

    void Init()
    {
        m_userHasRated = GameData.GetInstance().GetSettings().PlayerHasRatedGameBefore;
        m_userHasRefusedToRateCount = GameData.GetInstance().GetSettings().PlayerDeclinedToRateGameCount;
    }

    public bool HasUserRatedBefore()
    {
        return m_userHasRated;
    }

    public void GoToAppStorePage()
    {
        // The rated flag is saved before the store page opens.
        SetUserHasRated();
        Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);
    }


    private void SetUserHasRated()
    {
        m_userHasRated = true;
        GameData.GetInstance().GetSettings().PlayerHasRatedGameBefore = true;
        GameData.GetInstance().RequestSaveGame();
    }

    public void OnUserDeclinedToRate()
    {
        // The count increases from the value loaded at Init, not from a fresh settings read.
        ++m_userHasRefusedToRateCount;

        GameData.GetInstance().GetSettings().PlayerDeclinedToRateGameCount = m_userHasRefusedToRateCount;
        // Declining also resets the count of missions completed since the last prompt to zero.
        GameData.GetInstance().GetSettings().MissionCompletedCountSinceLastReviewGameDialogPrompted = 0;
        GameData.GetInstance().RequestSaveGame();
    }

    public void OnUserDeclinedToRateForever()
    {
        // Only the saved settings record this flag. This class keeps no field for it and reads it
        // nowhere.
        GameData.GetInstance().GetSettings().PlayerDeclinedToRateGameForever = true;
        GameData.GetInstance().RequestSaveGame();
    }


}
