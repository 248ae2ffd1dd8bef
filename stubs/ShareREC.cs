// Stand-in for the ShareREC screen-recorder SDK (cn.sharerec): recording keeps the sound offered to
// it, and a stop keeps a local "video": a new id and a file holding that sound.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStub;

namespace cn.sharerec
{
    public class ShareREC
    {
        static readonly string folder = Path.Combine(Path.GetTempPath(), "sharerec-" + Environment.ProcessId);
        static readonly List<long> videos = new List<long>();
        static MemoryStream sound;
        static bool paused;
        static long lastId;

        internal static void Reset()
        {
            foreach (long id in videos) File.Delete(GetLocalVideoPath(id));
            videos.Clear();
            sound = null;
        }

        public static bool IsAvailable() { return true; }
        public static void PrepareSoundCopying(int channels, int sampleRate, int bufferSize) { }

        public static void StartRecorder()
        {
            sound = new MemoryStream();
            paused = false;
        }

        public static void StopRecorder()
        {
            if (sound == null) return;
            Directory.CreateDirectory(folder);
            long id = Math.Max(DateTime.UtcNow.Ticks, lastId + 1);
            lastId = id;
            File.WriteAllBytes(GetLocalVideoPath(id), sound.ToArray());
            videos.Add(id);
            sound = null;
        }

        public static void PauseRecorder() { paused = true; }
        public static void ResumeRecorder() { paused = false; }

        public static void OfferSample(byte[] buffer, int offset, int length)
        {
            if (sound != null && !paused) sound.Write(buffer, offset, length);
        }

        public static long[] ListLocalVideos() { return videos.ToArray(); }

        public static string GetLocalVideoPath(long id) { return Path.Combine(folder, id + ".mp4"); }

        public static void DeleteLocalVideo(long id)
        {
            File.Delete(GetLocalVideoPath(id));
            videos.Remove(id);
        }

        public static void ShowShare() { Engine.Print("sharerec: share panel for video " + (videos.Count > 0 ? videos[videos.Count - 1].ToString() : "none")); }
    }

    public class ShareRECImpl
    {
        public static long[] ListLocalVideos() { return ShareREC.ListLocalVideos(); }
        public static string GetLocalVideoPath(long id) { return ShareREC.GetLocalVideoPath(id); }
    }
}
