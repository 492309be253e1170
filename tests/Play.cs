using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's host as a player types commands, and reads what it prints.</summary>
sealed class Play
{
    private readonly StringWriter output = new StringWriter();
    private readonly Host host;

    public Play(bool toPlayZone = true)
    {
        Console.SetOut(output);
        // The game's static state outlives a scene, as it outlives nothing in a real run.
        typeof(Movement).GetField("OnTargetReach", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(InteractiveItem).GetField("itemBeingUsed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        host = new Host(7);
        if (toPlayZone) Run("wait 3.6");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var line in lines) host.Run(line);
        return output.ToString().Substring(start);
    }

    /// <summary>Waits a tick at a time, up to the seconds given, until the condition holds; returns the log.</summary>
    public string Until(Func<string, bool> done, float seconds, float tick = 0.1f)
    {
        string log = "";
        for (float t = 0; t < seconds && !done(log); t += tick) log += Run("wait " + tick.ToString(CultureInfo.InvariantCulture));
        Assert.True(done(log), "not reached in " + seconds + " s");
        return log;
    }

    public static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    public static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));
}
