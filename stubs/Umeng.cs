// Stand-in for the Umeng analytics SDK: it logs the start.
using UnityStub;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Engine.Print("umeng: start " + appKey + " " + channelId); }
    }
}
