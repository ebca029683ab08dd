// Stand-in for the Flurry analytics SDK: records the events it is given and prints them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Flurry
{
    public class FlurryEvent
    {
        public string Name;
        public Dictionary<string, string> Parameters;
        public bool Timed;
    }

    public static class FlurryAgent
    {
        public static readonly List<FlurryEvent> Events = new List<FlurryEvent>();

        /// <summary>
        /// Keeps and prints each event in memory; the Flurry SDK sends events to its service.
        /// </summary>
        public static void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
        {
            Dictionary<string, string> copy = parameters == null
                ? new Dictionary<string, string>()
                : new Dictionary<string, string>(parameters);
            Events.Add(new FlurryEvent { Name = eventName, Parameters = copy, Timed = timed });
            Console.WriteLine("[Flurry] " + eventName + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
