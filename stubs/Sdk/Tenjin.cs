// Stand-in for the Tenjin SDK (global namespace): one tracker per API key; records events sent while not opted out.
using System.Collections.Generic;

public static class Tenjin
{
    private static readonly Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!_instances.TryGetValue(apiKey, out BaseTenjin tenjin))
        {
            _instances[apiKey] = tenjin = new BaseTenjin(apiKey);
        }
        return tenjin;
    }
}

public class BaseTenjin
{
    public static readonly List<(string Name, string Value)> SentEvents = new List<(string, string)>();
    public static int Connects;
    public readonly string apiKey;
    public bool OptedOut { get; private set; }

    public BaseTenjin(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public void OptIn() => OptedOut = false;
    public void OptOut() => OptedOut = true;

    public void Connect()
    {
        if (!OptedOut)
        {
            // Only counts the connect, while the real Tenjin SDK reports the app open to Tenjin's
            // servers.
            Connects++;
        }
    }

    public void SendEvent(string eventName) => SendEvent(eventName, null);

    public void SendEvent(string eventName, string eventValue)
    {
        if (!OptedOut)
        {
            SentEvents.Add((eventName, eventValue));
        }
    }
}
