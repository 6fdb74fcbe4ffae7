// Stand-in for the JAnalytics analytics service: events are kept in a list, nothing is sent.
using System.Collections.Generic;

namespace JAnalytics
{
    public enum Currency { CNY, USD }

    public class Event
    {
        public readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public void addKeyValue(string key, string value) { extras[key] = value; }
    }

    public class CountEvent : Event
    {
        public readonly string eventId;
        public CountEvent(string eventId) { this.eventId = eventId; }
    }

    public class PurchaseEvent : Event
    {
        public readonly string id, name, type;
        public readonly double price;
        public readonly bool success;
        public readonly Currency currency;
        public readonly int count;
        public PurchaseEvent(string id, string name, double price, bool success, Currency currency, string type, int count)
        {
            this.id = id; this.name = name; this.price = price; this.success = success; this.currency = currency; this.type = type; this.count = count;
        }
    }

    public static class JAnalyticsBinding
    {
        public static readonly List<Event> Events = new List<Event>();
        public static void OnEvent(Event e) { Events.Add(e); }
    }
}
