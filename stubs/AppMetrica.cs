// Stand-in for the AppMetrica analytics SDK: each reported event prints one [event] line.
using System;
using System.Collections.Generic;
using System.Linq;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Console.WriteLine("[event] " + message + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}
