/*
 * Holds game-wide constants and static state shared across scripts without needing an instance.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    public const int watchADSTimes = 5;
    public const string appName = "不要停下来！八分音符酱♪";
    public const string sharePath = "";
    public const int showADSForDie = 2;

    /// <summary>
    /// Static fields start at zero or default until other code sets them.
    /// </summary>
    public static int curLevel;
    public static GameModel gameMode;
    public static int unLockNum;

    public static int reviveTimes = 1;
}
