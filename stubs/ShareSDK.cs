// Stand-in for the ShareSDK sharing SDK (cn.sharesdk.unity3d): a share answers through the share
// handler, Success when the content's video file exists, else Fail with a "msg".
using System.Collections;
using System.IO;
using System.Text.Json;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Facebook, Instagram, YouTube }

    public enum ResponseState { Success, Fail, Cancel }

    public class ShareContent
    {
        internal string text, title, videoPath;
        internal int shareType;
        public void SetText(string text) { this.text = text; }
        public void SetTitle(string title) { this.title = title; }
        public void SetShareType(int shareType) { this.shareType = shareType; }
        public void SetVideoPath(string videoPath) { this.videoPath = videoPath; }
    }

    public class ShareSDK
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        static ShareSDK instance;
        int lastRequest;
        public EventHandler shareHandler;

        public static ShareSDK Instance { get { return instance ?? (instance = new ShareSDK()); } }

        internal static void Reset() { instance = null; }

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            Hashtable result = new Hashtable();
            bool found = content.videoPath != null && File.Exists(content.videoPath);
            if (found) { result["platform"] = platform.ToString(); result["text"] = content.text; }
            else result["msg"] = "no video at " + content.videoPath;
            // The handler runs at once, inside this call, whereas the real SDK answers later, once
            // the platform's share has finished.
            if (shareHandler != null) shareHandler(++lastRequest, found ? ResponseState.Success : ResponseState.Fail, platform, result);
            return lastRequest;
        }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object json) { return JsonSerializer.Serialize(json); }
    }
}
