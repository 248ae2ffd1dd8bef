// Stand-in for Unity's rendering and sound parts, which only hold their state here (text, colour,
// enabled, playing, volume), and for the devices: the microphone (delivering the host's sound) and
// the web cameras (a back and a front one, unless a test takes them away).
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public class Renderer : Component { public bool enabled = true; }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object { public Texture mainTexture; }

    public class AudioClip : Object
    {
        internal float[] data = new float[0];
        public int samples { get { return data.Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples] };
        }

        /// <summary>Reads from offsetSamples on, wrapping around the end.</summary>
        public bool GetData(float[] samples, int offsetSamples)
        {
            for (int i = 0; i < samples.Length; i++) samples[i] = data[(offsetSamples + i) % data.Length];
            return true;
        }
    }

    /// <summary>A one-shot sound is printed, as the phone's speaker would play it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Engine.Print("sound: " + (clip == null ? "none" : clip.name)); }
    }

    /// <summary>Records the host's sound (Engine.Sound) as time passes.</summary>
    public static class Microphone
    {
        const int Frequency = 44100;
        static AudioClip clip;
        static int position;
        static long written;
        static double due;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * Frequency, 1, Frequency, false);
            position = 0;
            due = 0;
            return clip;
        }

        public static int GetPosition(string deviceName) { return clip == null ? 0 : position; }
        public static void End(string deviceName) { clip = null; }
        public static bool IsRecording(string deviceName) { return clip != null; }

        internal static void Advance(float seconds)
        {
            if (clip == null) return;
            for (due += seconds * Frequency; due >= 1; due--)
            {
                clip.data[position] = (float)Engine.Sound(written++);
                position = (position + 1) % clip.samples;
            }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>How many of the phone's cameras there are, the back one first.</summary>
        public static int cameras = 2;

        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front" } }.Take(cameras).ToArray(); }
        }

        public string deviceName { get; private set; }
        public bool isPlaying { get; private set; }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            // No name means the default camera, the first there is.
            this.deviceName = deviceName == "" && devices.Length > 0 ? devices[0].name : deviceName;
            name = this.deviceName + " camera";
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
