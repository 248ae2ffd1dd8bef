/// <summary>
/// Leaderboards: each level has its own, fed through TJSDK.SubmitScore.
/// </summary>
public class GameCenterMgr : MonoSingleton<GameCenterMgr>
{
    /// <summary>
    /// The run's time for the level, in milliseconds.
    /// </summary>
    public void UploadLevelRanks(int level, float time)
    {
        TJSDK.SubmitScore("Level_" + level, (long)(time * 1000));
    }
}
