using UnityEngine;

/// <summary>
/// Live microphone capture. Volume is the loudness of the newest samples on a 0-100 scale, the one
/// HeroCtrl's walk and jump thresholds use.
/// </summary>
public class MicroPhoneInput
{
    private static MicroPhoneInput instance;

    private const int sampleWindow = 128;

    private AudioClip micClip;

    public static MicroPhoneInput getInstance()
    {
        if (instance == null)
        {
            instance = new MicroPhoneInput();
        }
        return instance;
    }

    public bool IsRecording
    {
        get { return Microphone.IsRecording(null); }
    }

    public void StartRecord()
    {
        micClip = Microphone.Start(null, true, 1, 44100);
    }

    public void StopMicroRecord()
    {
        Microphone.End(null);
    }

    /// <summary>
    /// The peak of the last 128 samples, scaled so the loudest sound gives 100.
    /// </summary>
    public float Volume
    {
        get
        {
            if (!IsRecording)
            {
                return 0;
            }
            float[] samples = new float[sampleWindow];
            int offset = Microphone.GetPosition(null) - sampleWindow;
            micClip.GetData(samples, offset < 0 ? offset + micClip.samples : offset);
            float peak = 0;
            foreach (float sample in samples)
            {
                peak = Mathf.Max(peak, Mathf.Abs(sample));
            }
            return peak * 100;
        }
    }

    /// <summary>
    /// Called when a recorded run ends: capture stops and what was captured is dropped.
    /// </summary>
    public void HandleAudioData()
    {
        StopMicroRecord();
        micClip = null;
    }
}
