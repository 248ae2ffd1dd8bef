// Each test is a fresh launch on the phone: the engine stand-in and the game's static state are
// reset, and the test starts the host example, which loads UIScene. What the game prints is kept in
// Out; a script exception the game would only have logged fails the test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    /// <summary>The game's static fields as a launch finds them.</summary>
    static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

    static GameTest()
    {
        Assembly game = typeof(HeroCtrl).Assembly;
        foreach (Type t in game.GetTypes().SelectMany(Bases).Where(t => t.Assembly == game && !t.IsGenericTypeDefinition).Distinct())
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
        }
    }

    static IEnumerable<Type> Bases(Type t)
    {
        for (; t != null; t = t.BaseType) yield return t;
    }

    protected GameTest()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> f in initial)
            f.Key.SetValue(null, f.Value is ICloneable ? ((ICloneable)f.Value).Clone() : f.Value);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.True(Engine.exceptions.Count == 0, string.Join("\n", Engine.exceptions));
    }

    protected string Out { get { return output.ToString(); } }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    /// <summary>Starts the game on a phone that has played before, unless this is the first play.</summary>
    protected void Launch(bool firstPlay = false)
    {
        if (!firstPlay) PlayerPrefs.SetInt("isFirstPlay", 1);
        Host.Start();
    }

    /// <summary>Launches, waits out the start hint, and picks the level from the menu.</summary>
    protected void Level(int level, bool firstPlay = false)
    {
        PlayerPrefs.SetInt("UnLockNum", Math.Max(level, PlayerPrefs.GetInt("UnLockNum", 1)));
        Launch(firstPlay);
        Run("wait 4", "press NewUI EnterSelectLevel", "wait 1", "click levelBtns" + (level - 1), "wait 1.5");
    }

    protected static HeroCtrl Hero { get { return HeroCtrl.instance; } }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    protected static void MoveHero(float x) { Hero.transform.position = new Vector3(x, 0, 0); }

    /// <summary>Puts the hero on level 1's die box and waits for the revive panel.</summary>
    protected void DieOnBox()
    {
        MoveHero(7.8f);
        Run("wait 1");
    }
}
