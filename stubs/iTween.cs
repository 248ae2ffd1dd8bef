// Stand-in for the iTween plug-in: Hash builds the argument table; AudioTo fades the object's
// AudioSource volume to "volume" over "time" seconds after "delay", with game time.
using System;
using System.Collections;
using UnityEngine;
using UnityStub;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void AudioTo(GameObject target, Hashtable args)
    {
        AudioSource source = target.GetComponent<AudioSource>();
        float to = Convert.ToSingle(args["volume"]), time = Convert.ToSingle(args["time"]);
        float clock = -Convert.ToSingle(args["delay"] ?? 0f), from = source.volume;
        Engine.tweens.Add(dt =>
        {
            if (source == null) return false;
            if (clock < 0f && clock + dt >= 0f) from = source.volume;
            clock += dt;
            if (clock < 0f) return true;
            source.volume = from + (to - from) * Math.Min(1f, clock / time);
            return clock < time;
        });
    }
}
