using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player: does the engine's part for the game's scripts. It builds the scenes, loads
/// "splash" and runs one frame after each command read from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("splash");
        // Lets the splash scene run at least eight frames before the first command is read: seven
        // from the wait loop and one from Run.
        Run("wait 0.1");
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Runs one command, then one frame. A command that cannot run says why.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length > 0)
                Command(words);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException || e is IndexOutOfRangeException)
        {
            // Only these exception types count as input errors. Any other escapes Run, skips the
            // frame and ends the program. Exceptions thrown inside game scripts are logged by
            // Engine.Send instead.
            Console.WriteLine("? " + e.Message);
        }
        Engine.Frame();
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "tap": Tap(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
            case "type":
                var target = Find(words[1]);
                string text = string.Join(" ", words.Skip(2));
                // An InputField takes precedence over a Text. The rest of the line becomes the
                // text, with runs of spaces collapsed to one by the split.
                if (target.GetComponent<InputField>() != null)
                    target.GetComponent<InputField>().text = text;
                else if (target.GetComponent<Text>() != null)
                    target.GetComponent<Text>().text = text;
                else
                    throw new ArgumentException(words[1] + " has no text");
                break;
            // Frame clears releasedKey as it ends, so scripts see the key only in the frame that
            // Run advances after this command.
            case "key": Input.releasedKey = Enum.Parse<KeyCode>(words[1]); break;
            case "wait":
                // For wait 0.1 the loop stops only once the clock has passed 0.1 s and frames *
                // 0.016 has reached it. Six frames give 0.096, so at least seven frames run.
                double seconds = double.Parse(words[1], CultureInfo.InvariantCulture);
                var until = DateTime.Now.AddSeconds(seconds);
                // At least one frame per 16 ms of the span, so a slow frame cannot cut it short.
                for (int frames = 0; DateTime.Now < until || frames * 0.016 < seconds; frames++)
                {
                    Thread.Sleep(16);
                    Engine.Frame();
                }
                break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "earn": Earn(words[1], words.Skip(2).Select(w => double.Parse(w, CultureInfo.InvariantCulture)).ToArray()); break;
            case "look":
                foreach (var go in Engine.Objects().Where(o => o.activeInHierarchy))
                    Console.WriteLine(Describe(go));
                break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    /// <summary>Calls a public method of one of the object's components, as a UI button does.</summary>
    static void Tap(GameObject target, string method, string[] args)
    {
        var candidates = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods()
            .Where(m => m.Name == method && m.DeclaringType != typeof(MonoBehaviour))
            .Select(m => (component: c, method: m))).ToList();
        // A method qualifies when its parameter count equals the number of words given, or when
        // its last parameter is a string and more words are given than there are parameters. The
        // first match in component order, then GetMethods order, wins.
        var (component, chosen) = candidates.FirstOrDefault(c => c.method.GetParameters().Length == args.Length || c.method.GetParameters().Length > 0 && c.method.GetParameters().Last().ParameterType == typeof(string) && args.Length > c.method.GetParameters().Length);
        if (chosen == null)
            throw new ArgumentException(target.name + " has no public method " + method + " taking " + args.Length + " arguments");
        var parameters = chosen.GetParameters();
        // For a method (int n, string s) and the words "3 big prize", n is 3 and s is "big prize".
        // Enums parse by name, and other types convert with the invariant culture.
        var values = parameters.Select((p, i) => i == parameters.Length - 1 && p.ParameterType == typeof(string) ? string.Join(" ", args.Skip(i))
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Send logs an exception from the method and returns null, so a failing bool method prints
        // its name, a colon and nothing after it.
        object result = Engine.Send((MonoBehaviour)component, chosen.Name, values);
        if (chosen.ReturnType == typeof(bool))
            Console.WriteLine(method + ": " + result);
    }

    static void Earn(string network, double[] amounts)
    {
        // fyber adds all amounts into one pending credit. myoffers passes them as one batch
        // truncated to int, so 2.9 gives 2. nativex credits each amount separately.
        switch (network)
        {
            case "fyber": FyberPlugin.VirtualCurrencyRequester.Credit(amounts.Sum()); break;
            case "myoffers": MyOffersSDK.Credit(amounts.Select(a => (int)a).ToArray()); break;
            case "nativex":
                foreach (var amount in amounts)
                    NativeX.UnityPlugin.NativeXPlugin.Credit(amount);
                break;
            default: throw new ArgumentException("earn fyber, myoffers or nativex");
        }
    }

    static string Describe(GameObject go)
    {
        string text = go.GetComponent<InputField>()?.text ?? go.GetComponent<Text>()?.text;
        var image = go.GetComponent<Image>();
        var position = go.GetComponent<RectTransform>().anchoredPosition;
        int depth = 0;
        for (var t = go.transform.parent; t != null; t = t.parent)
            depth++;
        // Each ancestor adds two spaces of indent. The image shows its override sprite when one is
        // set, otherwise its sprite, plus ", hidden" when the Image is disabled. The position is
        // printed only when it is not (0, 0).
        return new string(' ', depth * 2) + go.name
            + (text != null ? " \"" + text + "\"" : "")
            + (image != null ? " [" + (image.overrideSprite ?? image.sprite)?.name + (image.enabled ? "]" : ", hidden]") : "")
            + (position.x != 0 || position.y != 0 ? " at " + position : "");
    }
}
