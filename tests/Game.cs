/*
 * Drives each test through a real launch of the game and reads back the result. Start clears the
 * scene roots, the static delegate fields, the stubbed ad, network and device state and, unless
 * told otherwise, the prefs; it then points Console at a new buffer and loads the splash scene.
 * Run and Printed return only what was written to that buffer while they ran.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as the player does, from clean prefs, with the last test's objects, listeners
/// and queued callbacks gone, and keeps what it prints.
/// </summary>
static class Game
{
    static StringWriter output;

    static Game()
    {
        Scenes.Register();
    }

    /// <summary>The setup runs on empty prefs, before the launch; returns what the launch printed.</summary>
    public static string Start(Action setup = null, bool fresh = true)
    {
        // ToList is needed because Destroy removes each root from Engine.roots while this loop
        // walks it.
        foreach (var root in Engine.roots.ToList())
            UnityEngine.Object.Destroy(root);
        // Without this, handlers subscribed during the last launch would still fire in this one;
        // readonly fields are left alone.
        foreach (var field in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly)
                field.SetValue(null, null);
        // Callbacks queued by the last test read their event when they run, so with the events now
        // null this frame runs them as no-ops.
        Engine.Frame();
        typeof(UM_AdManager).GetProperty("IsInited").SetValue(null, false);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", null);
        foreach (var field in new[] { "MODEL", "FINGERPRINT", "BRAND", "DEVICE" })
            Environment.SetEnvironmentVariable("ANDROID_BUILD_" + field, null);
        if (fresh)
            PlayerPrefs.DeleteAll();
        setup?.Invoke();
        Console.SetOut(output = new StringWriter());
        Engine.LoadScene("splash");
        return Run("wait 0.1");
    }

    /// <summary>Runs player commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        return Printed(() =>
        {
            foreach (var command in commands)
                Program.Run(command);
        });
    }

    public static string Printed(Action action)
    {
        // Example: 120 characters buffered before the action and 150 after gives back the last 30.
        int from = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(from);
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        var go = GameObject.Find(name);
        return go.GetComponent<UnityEngine.UI.InputField>()?.text ?? go.GetComponent<UnityEngine.UI.Text>().text;
    }

    public static int ClicksLeft()
    {
        return Account.Instance.getClickLeft();
    }

    public static void DevelopmentBuild()
    {
        Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", "1");
    }

    public static string Time(DateTime time)
    {
        return time.ToBinary().ToString();
    }
}
