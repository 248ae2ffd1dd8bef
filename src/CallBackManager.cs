/*
 * Keeps a static registry of CallBackInfo objects under generated string keys. A handler set can
 * then travel to native code as a plain string and be found again when results come back. The
 * nested enums supply the result names used as CallBackInfo keys.
 */
using UnityEngine;
using System.Collections;

public class CallBackManager : MonoBehaviour
{
    static Hashtable CallBacks = new Hashtable();

    public static string Set(CallBackInfo cbi)
    {
        if (cbi == null)
            cbi = new CallBackInfo();
        string key = "id" + cbi.GetHashCode();
        CallBacks[key] = cbi;
        return key;
    }

    /// <summary>
    /// With clear true the entry is removed after lookup. A missing key yields an empty
    /// CallBackInfo, so calling Run on the result is harmless.
    /// </summary>
    public static CallBackInfo Get(string key, bool clear = true)
    {
        CallBackInfo cbi = (CallBackInfo)CallBacks[key];

        if (clear)
            CallBacks.Remove(key);

        if (cbi == null)
            cbi = new CallBackInfo();

        return cbi;
    }

    /// <summary>
    /// Callers use member names through ToString as the keys passed to CallBackInfo.Run.
    /// </summary>
    public enum ADResult
    {
        点击, 关闭, 开始展示, 展示结束, 没有广告
    }
    public enum RestoreResult
    {
        成功, 失败
    }

    public enum ShareResult
    {
        成功, 失败
    }

    public enum PayResult
    {
        成功, 失败, 错误
    }



}
