// Stand-in for the game's server (ClientConnect posts to host + "?action=..."): answers each action with the JSON that ClientConnect.POST reads, keeping players in memory.
namespace Servers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// status: 1 ok, 0 unknown user / missing uuid, -1 not enough currency or tickets / already claimed
    /// (login: unknown uuid when LoginCreatesPlayers is off), -2 uuid already registered / bad index / maxed / unknown gacha type.
    /// Currency codes follow ConsumeType: 1 = gem (gold egg), 2 = coin (lolipop).
    /// buy_index is the 0-based position in the matching store_update_info / pay_update_info list.
    /// </summary>
    public class GameServer : FormServer
    {
        public const int StoreVersion = 1, PayVersion = 1, RoleCount = 5, MaxLv = 5;
        /// <summary>When true (default) a login with an unseen uuid creates the player, like register.</summary>
        public bool LoginCreatesPlayers = true;

        public class Player
        {
            public string Uuid, Channel, Device;
            public int UserId, AreaId = 1, ZoneId = 1, Coin = 1000, Gem = 50, Ticket = 5, TicketTime, BestScore, BestRole = 1, BestRoleLv = 1, Pulls;
            public Dictionary<int, int> Roles = new Dictionary<int, int> { [1] = 1 }, Pets = new Dictionary<int, int>(), Stars = new Dictionary<int, int>();
            public List<int> Buffs = new List<int>();
            public HashSet<string> Claimed = new HashSet<string>();
            public string Nick => "Player" + UserId;
        }

        readonly Dictionary<string, Player> byUuid = new Dictionary<string, Player>();
        readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

        public Player FindPlayer(string uuid) { lock (Sync) return byUuid.GetValueOrDefault(uuid ?? ""); }
        public Player FindPlayer(int userId) { lock (Sync) return byId.GetValueOrDefault(userId); }

        static readonly int[] BuffPrice = { 500, 800, 1000, 1500 };                                // coins, power-up type = index + 1
        static readonly (int value, int price)[] TicketPrice = { (5, 10), (10, 18) };              // tickets for gems
        static readonly (int value, int price)[] CoinPrice = { (1000, 10), (5000, 45), (12000, 100) }; // coins for gems
        static readonly (float pay, int gem)[] GemPrice = { (6f, 60), (30f, 330), (68f, 800) };   // gems for money (paid outside)
        static readonly int[] PetIds = { 1, 3, 5, 6, 7, 9, 10, 11, 12 };
        static readonly Dictionary<int, (int currency, int cost, (int type, int value)[] prizes)> Gacha = new Dictionary<int, (int, int, (int, int)[])>
        {   // request gacha_type 1 = gold egg, 2 = lolipop; prize type 1 gem, 2 coin, 3 power-up id, 4 pet id (like GachaConfig)
            [1] = (1, 50, new[] { (2, 2888), (4, 5), (1, 28), (3, 2), (4, 9), (2, 4888) }),
            [2] = (2, 2000, new[] { (2, 888), (4, 1), (1, 10), (3, 1), (4, 3), (2, 1888) }),
        };
        static readonly HashSet<string> UserActions = new HashSet<string> { "rank", "load_buff", "fight_begin", "fight_end", "endless_end", "stage_end",
            "buy_store", "buy_charactor", "buy_effect", "buy_ticket", "buy_buff", "buy_coin", "buy_gem", "sign_in", "get_achievement", "get_daily_task", "get_gacha" };
        static readonly Dictionary<string, int> BuyKind = new Dictionary<string, int>
            { ["buy_buff"] = 1, ["buy_ticket"] = 2, ["buy_coin"] = 3, ["buy_charactor"] = 4, ["buy_effect"] = 5, ["buy_gem"] = 6 };

        static int UnlockGems(int roleId) => roleId == 1 ? 0 : 30 * roleId;
        static int LvCost(bool role, int lv) => (role ? 1000 : 500) * lv;   // coins to reach lv

        static readonly object StoreInfo = new
        {
            version_id = StoreVersion,
            buff_price = BuffPrice.Select((v, i) => new { type = i + 1, value = v }).ToArray(),
            ticket_price = TicketPrice.Select((t, i) => new { type = i + 1, t.value, tikcet = t.price }).ToArray(),
            coin_price = CoinPrice.Select(c => new { c.value, coin = c.price }).ToArray(),
            role_price = Enumerable.Range(1, RoleCount).Select(id => new
            {
                id, max_lv = MaxLv, own_type = id == 1 ? 1 : 4, own_value = UnlockGems(id), skill_type = (id - 1) % 3 + 1, skill_desc = "role skill " + id,
                max_hp = 3 + MaxLv, max_skill_value = 2.5f + MaxLv, max_score_add = MaxLv / 10f, max_coin_add = MaxLv / 10f,
                role_level_price = Enumerable.Range(1, MaxLv).Select(lv => new
                    { lv, type = 2, value = LvCost(true, lv), hp = 3 + lv, score_add = lv / 10f, coin_add = lv / 10f, skill_value = 2.5f + lv }).ToArray(),
            }).ToArray(),
            pet_price = PetIds.Select(id => new
            {
                id, name = "pet" + id, show_name = "Pet " + id, qua = "cbas"[id % 4].ToString(), max_lv = MaxLv, own_type = id < 5 ? 2 : 3, own_value = 0,
                skill_type = id % 6 + 1, skill_desc = "pet skill " + id, max_skill_value = MaxLv / 20f,
                pet_level_price = Enumerable.Range(1, MaxLv).Select(lv => new { lv, type = 2, value = LvCost(false, lv), skill_value = lv / 20f }).ToArray(),
            }).ToArray(),
        };
        static readonly object PayInfo = new
        {
            version_id = PayVersion,
            gem_price = GemPrice.Select((g, i) => new { g.pay, g.gem, pic = "gem_" + (i + 1) }).ToArray(),
            role_gem_price = new[] { new { pay = 12f, role_id = RoleCount, pic = "role_" + RoleCount } },
        };

        /// <summary>Sends the store / pay tables only when the client's version is older than the server's.</summary>
        static object Config(int storeVersion, int payVersion) => new
        {
            store_update_stauts = storeVersion < StoreVersion ? 1 : 0, store_update_info = storeVersion < StoreVersion ? StoreInfo : null,
            pay_update_status = payVersion < PayVersion ? 1 : 0, pay_update_info = payVersion < PayVersion ? PayInfo : null,
        };

        static object Info(Player p) => new
        {
            user_id = p.UserId, area_id = p.AreaId, zone_id = p.ZoneId, coin = p.Coin, gem = p.Gem, ticket = p.Ticket, ticket_time = p.TicketTime,
            nick_name = p.Nick, uuid = p.Uuid, role_info = p.Roles.Select(r => r.Key + "|" + r.Value).ToArray(), buff_info = p.Buffs.Select(b => b.ToString()).ToArray(),
        };

        static object PetsOf(Player p) => p.Pets.Select(kv => new { pet_id = kv.Key, pet_lv = kv.Value, extra_type = kv.Key % 6 + 1, extra_value = kv.Value / 20f }).ToArray();

        /// <summary>Top 10 by best score, plus the asking player if lower down.</summary>
        object Ranks(Player self)
        {
            var order = byId.Values.OrderByDescending(x => x.BestScore).ThenBy(x => x.UserId).ToList();
            return order.Select((x, i) => (x, rank: i + 1)).Where(e => e.rank <= 10 || e.x == self).Select(e => new
            { rank = e.rank, nick_name = e.x.Nick, week_charactor_id = e.x.BestRole, week_charactor_lv = e.x.BestRoleLv, week_score = e.x.BestScore, is_self = e.x == self ? 1 : 0 }).ToArray();
        }

        static bool Pay(Player p, int currency, int amount)
        {
            ref int purse = ref (currency == 1 ? ref p.Gem : ref p.Coin);
            if (amount < 0 || purse < amount) return false;
            purse -= amount;
            return true;
        }

        /// <summary>kind: 1 buff, 2 ticket, 3 coin, 4 charactor (unlock, then level up), 5 effect (pet level up), 6 gem.</summary>
        static int Buy(Player p, int kind, int i, bool oneKey)
        {
            bool In(int n) => i >= 0 && i < n;
            switch (kind)
            {
                case 1: if (!In(BuffPrice.Length)) return -2; if (!Pay(p, 2, BuffPrice[i])) return -1; p.Buffs.Add(i + 1); return 1;
                case 2: if (!In(TicketPrice.Length)) return -2; if (!Pay(p, 1, TicketPrice[i].price)) return -1; p.Ticket += TicketPrice[i].value; return 1;
                case 3: if (!In(CoinPrice.Length)) return -2; if (!Pay(p, 1, CoinPrice[i].price)) return -1; p.Coin += CoinPrice[i].value; return 1;
                case 6: if (!In(GemPrice.Length)) return -2; p.Gem += GemPrice[i].gem; return 1;
                case 4: case 5:
                    if (!In(kind == 4 ? RoleCount : PetIds.Length)) return -2;
                    var levels = kind == 4 ? p.Roles : p.Pets;
                    int id = kind == 4 ? i + 1 : PetIds[i];
                    if (!levels.TryGetValue(id, out int lv))
                    {
                        if (kind == 5 || !Pay(p, 1, UnlockGems(id))) return kind == 5 ? -2 : -1;
                        levels[id] = 1;
                        return 1;
                    }
                    if (lv >= MaxLv) return -2;
                    int to = oneKey ? MaxLv : lv + 1, cost = 0;
                    for (int l = lv + 1; l <= to; l++) cost += LvCost(kind == 4, l);
                    if (!Pay(p, 2, cost)) return -1;
                    levels[id] = to;
                    return 1;
            }
            return -2;
        }

        protected override object Handle(string action, Dictionary<string, string> f)
        {
            int I(string k) => int.TryParse(f.GetValueOrDefault(k), out int v) ? v : 0;
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");

            if (action == "load_store") return new { status = 1, config_info = Config(I("store_version_id"), I("pay_version_id")) };
            if (action == "login" || action == "register")
            {
                string uuid = f.GetValueOrDefault("uuid");
                if (string.IsNullOrEmpty(uuid)) return new { status = 0 };
                bool known = byUuid.TryGetValue(uuid, out Player np);
                if (action == "register" ? known : !known && !LoginCreatesPlayers) return new { status = action == "register" ? -2 : -1 };
                if (np == null)
                {
                    np = new Player { Uuid = uuid, UserId = byId.Count + 1, Channel = f.GetValueOrDefault("channel"), Device = f.GetValueOrDefault("device_name") };
                    byUuid[uuid] = byId[np.UserId] = np;
                }
                return new { status = 1, player_info = Info(np), rank_info = Ranks(np), pet_info = PetsOf(np), config_info = Config(I("store_version_id"), I("pay_version_id")) };
            }
            if (!UserActions.Contains(action)) return null;
            if (!byId.TryGetValue(I("user_id"), out Player p)) return new { status = 0 };

            switch (action)
            {
                case "rank": return new { status = 1, zone_id = I("zone_id"), rank_info = Ranks(p) };
                case "load_buff": return new { status = 1, buff_info = p.Buffs.Select(b => b.ToString()).ToArray(), player_info = Info(p) };
                case "fight_begin":
                    if (p.Ticket <= 0) return new { status = -1 };
                    p.Ticket--;
                    p.TicketTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    p.Buffs.Clear();   // bought power-ups are used up by the run
                    return new { status = 1, player_info = Info(p) };
                case "fight_end": case "endless_end":
                {
                    bool endless = action == "endless_end";
                    int score = I("score");
                    bool record = score > p.BestScore;
                    p.Coin += I("get_coin");
                    if (record) { p.BestScore = score; p.BestRole = I(endless ? "role_id" : "charactor_id"); p.BestRoleLv = I(endless ? "role_lv" : "charactor_lv"); }
                    return new { status = 1, player_info = Info(p), rank_info = Ranks(p), is_new_record = record ? 1 : 0 };
                }
                case "stage_end":
                {
                    int stage = I("stage_id"), star = I("is_pass") == 1 ? Math.Clamp(I("star"), 0, 3) : 0;
                    p.Coin += I("get_coin");
                    p.Stars[stage] = Math.Max(star, p.Stars.GetValueOrDefault(stage));
                    return new { status = 1, player_info = Info(p), rank_info = Ranks(p), stage_id = stage, star = p.Stars[stage] };
                }
                case "sign_in": case "get_achievement": case "get_daily_task":
                {
                    string key = action == "sign_in" ? "sign_in:" + today : action == "get_achievement" ? "ach:" + f.GetValueOrDefault("ach_type") : "task:" + today + ":" + I("task_index");
                    if (!p.Claimed.Add(key)) return new { status = -1 };
                    if (action == "get_achievement") p.Gem += 5; else p.Coin += action == "sign_in" ? 100 : 200;
                    return new { status = 1, player_info = Info(p) };
                }
                case "get_gacha":
                {
                    if (!Gacha.TryGetValue(I("gacha_type"), out var g)) return new { status = -2 };
                    if (!Pay(p, g.currency, g.cost)) return new { status = -1 };
                    var prize = g.prizes[0];
                    for (int n = 0; n < g.prizes.Length; n++)   // skip pets already owned, as GachaConfig does
                    {
                        prize = g.prizes[p.Pulls++ % g.prizes.Length];
                        if (prize.type != 4 || !p.Pets.ContainsKey(prize.value)) break;
                    }
                    if (prize.type == 1) p.Gem += prize.value;
                    else if (prize.type == 2) p.Coin += prize.value;
                    else if (prize.type == 3) p.Buffs.Add(prize.value);
                    else p.Pets[prize.value] = Math.Max(1, p.Pets.GetValueOrDefault(prize.value));
                    return new { status = 1, gacha_type = prize.type, gacha_value = prize.value, player_info = Info(p), pet_info = PetsOf(p) };
                }
                default:   // buy_store (buy_type = kind) and the buy_* calls
                {
                    int status = Buy(p, action == "buy_store" ? I("buy_type") : BuyKind[action], I("buy_index"), I("is_onekey") == 1);
                    return new { status, player_info = Info(p), pet_info = PetsOf(p) };
                }
            }
        }
    }
}
