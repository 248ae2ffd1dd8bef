// The host example's part: it starts the game as the phone does, in UIScene, runs frames, and plays
// the player and the phone from commands, one a line:
//   wait S | tap | click NAME | press NAME METHOD | type NAME TEXT | voice L | focus on|off
//   homekey P | adcallback P | ad watched|closed|none | show
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStub;

public static class Host
{
    /// <summary>
    /// Length of one frame in seconds: 30 frames make a second, and wait turns its seconds into a
    /// count of these frames.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Index of the next PCM sample. It is kept across calls so each buffer carries the tone on
    /// from where the last one stopped instead of restarting its phase.
    /// </summary>
    static long pcmSample;

    public static void Start()
    {
        // Invariant culture for the whole run, so numbers in the game and in this output always
        // use a dot as the decimal point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Scenes and resources must be registered before Load, which looks the scene's builder up
        // by name. The platform is set before loading so scripts waking during the load already
        // see Android.
        Scenes.Register();
        Engine.platform = RuntimePlatform.Android;
        Engine.Load("UIScene");
    }

    /// <summary>One frame. While ScreenRec records, the Android side first sends it the microphone's
    /// sound as hex 16-bit PCM, 2048 samples a buffer.</summary>
    public static void Step()
    {
        if (ScreenRec.IsRecode && ScreenRec.instance != null)
        {
            // The buffer is delivered before the frame runs, so scripts updating in this frame
            // already have the sound. Guard logs whatever GetAudioBuffer throws, and the frame
            // still runs.
            string pcm = Pcm();
            Engine.Guard(() => ScreenRec.instance.GetAudioBuffer(pcm));
        }
        Engine.Frame(FrameTime);
    }

    public static string Pcm()
    {
        // Each sample takes four hex digits, so a capacity of 8192 characters holds the whole
        // buffer.
        StringBuilder hex = new StringBuilder(2048 * 4);
        for (int i = 0; i < 2048; i++, pcmSample++)
        {
            // Engine.Sound lies between -voice and voice, so with voice 0.5 and the sine at its
            // peak the sample is 32767 * 0.5, cut to 16383.
            short sample = (short)(short.MaxValue * Engine.Sound(pcmSample));
            // Low byte first, then high byte, each as two lowercase hex digits: 16383 (0x3fff)
            // gives "ff3f", and -1 gives "ffff" because the casts keep the two's-complement bits.
            hex.Append(((byte)sample).ToString("x2")).Append(((byte)(sample >> 8)).ToString("x2"));
        }
        return hex.ToString();
    }

    public static void Run(string line)
    {
        // At most three words, so the third keeps its spaces: "type Name hello world" gives arg
        // Name and rest "hello world".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        string arg = words.Length > 1 ? words[1] : "", rest = words.Length > 2 ? words[2] : "";
        float number;
        // Only wait and voice use the number. When arg does not parse, their case guard fails and
        // the line falls through to the unknown-command message.
        bool numeric = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words[0])
        {
            case "wait" when numeric:
                // Seconds become a rounded count of frames, so wait 2 runs 60 frames. The loop
                // stops early once the game sets Engine.quit.
                for (int n = (int)Math.Round(number / FrameTime); n > 0 && !Engine.quit; n--) Step();
                break;
            case "tap": Engine.Tap(); break;
            case "click": Click(arg); break;
            case "press": Press(arg, rest); break;
            case "type": TypeInto(arg, rest); break;
            case "voice" when numeric: Engine.voice = number; break;
            case "focus" when arg == "on" || arg == "off":
                // Going off sends focus false before pause true, and coming on sends pause false
                // before focus true.
                if (arg == "off") Engine.Broadcast("OnApplicationFocus", false);
                Engine.Broadcast("OnApplicationPause", arg == "off");
                if (arg == "on") Engine.Broadcast("OnApplicationFocus", true);
                break;
            case "homekey": Engine.Broadcast("TJHomeWatcherReceiver_OnReceive", arg); break;
            // arg and rest are joined again so a callback containing spaces arrives as one string;
            // Trim drops the trailing space when rest is empty.
            case "adcallback": Engine.Broadcast("TJFacebookAD_OnADCallBack", (arg + " " + rest).Trim()); break;
            case "ad" when arg == "watched" || arg == "closed" || arg == "none":
                // watched means an ad is ready and is seen to the end; closed means an ad is ready
                // but closed early; none means no ad is ready.
                Vungle.adAvailable = arg != "none";
                Vungle.watchedToEnd = arg == "watched";
                break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line.Trim()); break;
        }
    }

    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("no active object " + name); return; }
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        Button button = go.GetComponent<Button>();
        IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
        // Only the first kind found is clicked: tk2dUIItem, then Button, then
        // IPointerClickHandler. Each call goes through Guard, so a throw is logged and the run
        // goes on.
        if (item != null) Engine.Guard(() => item.Click());
        else if (button != null) Engine.Guard(button.onClick.Invoke);
        else if (handler != null) Engine.Guard(() => handler.OnPointerClick(new PointerEventData()));
        else Console.WriteLine(name + " has nothing to click");
    }

    /// <summary>Calls a public method without arguments on the object's scripts, as a UI Button wired
    /// in the scene does.</summary>
    static void Press(string name, string method)
    {
        GameObject go = GameObject.Find(name);
        // Only a public instance method taking no arguments counts, looked for on every script of
        // the object. A missing object gives an empty list and so the same message as a missing
        // method.
        var calls = (go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
            .Select(s => new { script = s, call = s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null) })
            .Where(c => c.call != null).ToArray();
        if (calls.Length == 0) Console.WriteLine("no active object " + name + " with " + method);
        // Every script that has the method is called, each inside its own Guard, so one that
        // throws does not stop the rest.
        foreach (var c in calls) Engine.Guard(() => c.call.Invoke(c.script, null));
    }

    static void TypeInto(string name, string text)
    {
        GameObject go = GameObject.Find(name);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (field == null) Console.WriteLine("no active input field " + name);
        else field.text = text;
    }

    /// <summary>Prints the screen: the hero, then every active object that shows something.</summary>
    static void Show()
    {
        // A timeScale of 0 is reported as time stopped, since game time does not advance then.
        Console.WriteLine("scene " + Engine.scene + (Time.timeScale == 0 ? ", time stopped" : ""));
        if (HeroCtrl.instance != null)
        {
            Vector3 p = HeroCtrl.instance.transform.position;
            Console.WriteLine(string.Format("hero at ({0:F2}, {1:F2}), {2}", p.x, p.y, HeroCtrl.instance.curState));
        }
        // Only objects active in the hierarchy are listed, in Engine.Objects order, with parents
        // before children.
        foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy))
        {
            Renderer renderer = go.GetComponent<Renderer>();
            // An object with no Renderer counts as drawn. The flag hides tk2d sprites and text
            // meshes whose renderer is off; UI Text and Image ignore it.
            bool drawn = renderer == null || renderer.enabled;
            // Components that describe nothing give null and are dropped, so an object with no
            // describable part prints no line.
            string[] parts = go.GetComponents<Component>().Select(c => Describe(c, drawn)).Where(d => d != null).ToArray();
            if (parts.Length > 0) Console.WriteLine(go.name + ": " + string.Join(", ", parts));
        }
    }

    static string Describe(Component c, bool drawn)
    {
        switch (c)
        {
            case tk2dUIItem item: return item.enabled ? "button" : "button off";
            // Trim drops the space left by an empty spriteName. Sprites with alpha 0, or whose
            // renderer is off, are left out.
            case tk2dBaseSprite s: return drawn && s.color.a > 0 ? ("sprite " + s.spriteName).Trim() + Alpha(s.color) : null;
            case TextMesh t: return drawn && t.color.a > 0 ? "text \"" + t.text + "\"" + Alpha(t.color) : null;
            case Text t: return t.color.a > 0 ? "text \"" + t.text + "\"" + Alpha(t.color) : null;
            case Image i: return i.color.a > 0 ? ("image " + (i.sprite != null ? i.sprite.name : "")).Trim() + Alpha(i.color) : null;
            case Scrollbar bar: return string.Format("bar {0:F2}", bar.value);
            case tk2dUIScrollbar slider: return string.Format("slider {0:F2}", slider.Value);
            case InputField field: return "input \"" + field.text + "\"";
            // The clip is named only while the source plays; a stopped source shows just its
            // volume.
            case AudioSource a: return string.Format("{0} volume {1:F2}", a.isPlaying ? "playing " + a.clip.name : "stopped", a.volume);
            case PhoneCamera cam: return cam.IsOpen ? "camera on" : "camera off";
            default: return null;
        }
    }

    static string Alpha(Color color)
    {
        // Alpha is shown only below 1: 0.5 gives " alpha 0.50", and a fully opaque colour adds
        // nothing.
        return color.a < 1 ? string.Format(" alpha {0:F2}", color.a) : "";
    }
}
