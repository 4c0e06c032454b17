// Stand-in for the game's log server (LogClientConnect posts to host + "?action=log_..."): records every post in Received and answers game_gift with gift codes.
namespace Servers
{
    using System.Collections.Generic;
    using System.Linq;

    public class LogServer : FormServer
    {
        /// <summary>The actions LogClientConnect posts; any other action is still recorded but gets HTTP 404.</summary>
        public static readonly string[] Actions = { "log_download", "log_login", "log_order", "log_pay", "log_buy", "log_endless", "log_stage", "game_gift" };

        public class Gift
        {
            public string Name, Title, Content;
            /// <summary>';'-separated "type|value" pairs (type 1 pet, 2 coin, 3 gem), e.g. "2|1000;3|10".</summary>
            public string Value;
            /// <summary>Game version the gift is for; null or empty = every version.</summary>
            public string Version;
        }

        /// <summary>Gifts game_gift offers; edit before or between requests (under lock of the list).</summary>
        public readonly List<Gift> Gifts = new List<Gift>
        {
            new Gift { Name = "welcome", Title = "Welcome", Content = "A gift for new players", Value = "2|1000;3|10" },
            new Gift { Name = "v101", Title = "Update 1.0.1", Content = "Thanks for updating", Value = "3|20", Version = "1.0.1" },
        };

        readonly List<(string action, Dictionary<string, string> fields)> received = new List<(string, Dictionary<string, string>)>();

        /// <summary>Snapshot of every request so far, in arrival order (action from the query, fields from the form).
        /// A request is recorded before its reply is sent.</summary>
        public List<(string action, Dictionary<string, string> fields)> Received { get { lock (received) return received.ToList(); } }

        /// <summary>Fields of each received request with this action, oldest first.</summary>
        public List<Dictionary<string, string>> ReceivedOf(string action) { lock (received) return received.Where(r => r.action == action).Select(r => r.fields).ToList(); }

        protected override object Handle(string action, Dictionary<string, string> fields)
        {
            lock (received) received.Add((action, fields));
            if (action == "game_gift")
            {
                string version = fields.GetValueOrDefault("version") ?? "";
                lock (Gifts)
                    return new
                    {
                        status = 1, version,
                        gifts_info = Gifts.Where(g => string.IsNullOrEmpty(g.Version) || g.Version == version).Select(g => new
                            { gift_name = g.Name, gift_title = g.Title, gift_content = g.Content, gift_value = g.Value, version = g.Version ?? "" }).ToArray(),
                    };
            }
            if (!Actions.Contains(action)) return null;
            return new { status = 1, action, uuid = fields.GetValueOrDefault("uuid") };
        }
    }
}
