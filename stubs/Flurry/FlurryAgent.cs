// Stand-in for the Flurry analytics plug-in: prints what it would report.
using System;

public class FlurryAgent
{
    static readonly FlurryAgent instance = new FlurryAgent();

    public static FlurryAgent Instance { get { return instance; } }

    public void onStartSession(string apiKey)
    {
        Console.WriteLine("Flurry: start session " + apiKey);
    }

    public void onEndSession()
    {
        Console.WriteLine("Flurry: end session");
    }

    public void logEvent(string eventName)
    {
        Console.WriteLine("Flurry: " + eventName);
    }
}
