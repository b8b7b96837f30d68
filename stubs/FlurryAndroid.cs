// Stand-in for the Flurry analytics plug-in: nothing is sent; it prints each event.
using System;

public static class FlurryAndroid
{
    public static void logEvent(string eventName) => Console.WriteLine("Flurry: " + eventName);
    public static void logEvent(string eventName, bool timed) => logEvent(eventName);
}
