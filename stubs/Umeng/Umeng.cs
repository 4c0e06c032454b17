// Stand-in for the Umeng analytics plug-in (Umeng.Analytics, Umeng.GA): analytics service; sends nothing.
namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
        public static void Event(string eventId) { }
        public static void EventBegin(string eventId) { }
        public static void EventEnd(string eventId) { }
    }

    public static class GA
    {
        /// <summary>
        /// Only Keepme is defined here, while Umeng's own PaySource lists many payment channels.
        /// </summary>
        public enum PaySource
        {
            Keepme,
        }

        public static void Pay(double cash, PaySource source, double coin) { }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { }
    }
}
