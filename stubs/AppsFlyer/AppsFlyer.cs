// Stands in for the AppsFlyer analytics SDK: events are taken and dropped (no network).
using System.Collections.Generic;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
