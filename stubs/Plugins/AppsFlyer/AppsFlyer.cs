// Stands in for the AppsFlyer analytics plug-in: nothing is tracked or sent.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void init(string devKey) { }
    public static void setAppID(string appID) { }
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod) { }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}
