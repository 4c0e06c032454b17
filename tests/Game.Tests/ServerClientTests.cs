/*
 * Tests the game's network client end to end against in-process game and log servers. The
 * constructor points both client hosts at those servers and listens to Unity's log, and Dispose
 * undoes this. Each test calls Start, triggers client calls or sends messages to a scene object,
 * then pumps engine frames with Until until a reply, event or log server entry appears. Answered
 * ties a call to its reply by counting debug lines that begin with the action name and "*****", so
 * it passes only if that count grows. Tests finish by checking saved prefs, raised events, server
 * state and that no exception was logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

public class ServerClientTests : GameTest, IDisposable
{
    readonly GameServer game = new GameServer();
    readonly LogServer logs = new LogServer();
    readonly List<string> debug = new List<string>();   // Debug output of the game; exceptions start with "!"

    public ServerClientTests()
    {
        // Swaps the client's host for the one game.AddressFor derives from it, so requests go to
        // this test's game server; the log client is redirected the same way.
        ClientConnect.host = game.AddressFor(ClientConnect.host);
        LogClientConnect.host = logs.AddressFor(LogClientConnect.host);
        Application.logMessageReceived += OnLog;
    }

    void IDisposable.Dispose()
    {
        Application.logMessageReceived -= OnLog;
        game.Dispose();
        logs.Dispose();
        // The unqualified Dispose() cannot bind to this explicit interface method, so it runs the
        // Dispose inherited from GameTest, after both servers are closed.
        Dispose();
    }

    /// <summary>
    /// Warnings and errors are stored without a prefix, so Logged("!") counts exceptions only.
    /// </summary>
    void OnLog(string message, string stack, LogType type) { lock (debug) debug.Add((type == LogType.Exception ? "!" : "") + message); }

    /// <summary>
    /// Returns a count rather than a flag so callers can compare it before and after a call.
    /// </summary>
    int Logged(string start) { lock (debug) return debug.Count(m => m.StartsWith(start)); }

    /// <summary>Runs frames (WWW completes in the background) until done, for at most about 5 s.</summary>
    static bool Until(Func<bool> done)
    {
        // 500 rounds of one frame plus a 10 ms sleep give the 5 s limit; done is checked once more
        // after the loop so a result that arrives on the last frame still counts.
        for (int i = 0; i < 500 && !done(); i++) { Engine.Frame(); Thread.Sleep(10); }
        return done();
    }

    /// <summary>Makes a call and waits until the client has read the reply to that action.</summary>
    void Answered(string action, Action call)
    {
        // The baseline keeps an earlier reply to the same action, such as a second register, from
        // satisfying the wait.
        int before = Logged(action + "*****");
        call();
        Assert.True(Until(() => Logged(action + "*****") > before), action + " got no reply");
    }

    [Fact]
    public void LoginSavesRanksAndRaisesNetworkResultWithPlayerInfo()
    {
        Start();
        (int id, int status, Login_Return reply) got = default;
        GameEventManager.NetworkEvent listen = (id, status, reply) => got = (id, status, reply);
        GameEventManager.NetworkResult += listen;
        // The listener is removed in finally so a failed wait does not leave it subscribed for
        // later tests.
        try
        {
            ClientConnect.GetInstance().Login("uuid-1", "ch", 0, 0);
            Assert.True(Until(() => got.reply != null));
        }
        finally { GameEventManager.NetworkResult -= listen; }
        Assert.Equal((3, 1), (got.id, got.status));
        Assert.Equal(game.FindPlayer("uuid-1").UserId, got.reply.player_info.user_id);
        Assert.Equal(5, got.reply.config_info.store_update_info.role_price.Count);
        // The first saved rank entry must be the player who just logged in, marked with is_self 1.
        Rank_info saved = GameData.LoadRankInfo(false)[0];
        Assert.Equal((game.FindPlayer("uuid-1").Nick, 1), (saved.nick_name, saved.is_self));
    }

    [Fact]
    public void FailedRequestOrStatusNotOneKeepsSavedData()
    {
        Start();
        ClientConnect client = ClientConnect.GetInstance();
        Answered("register", () => client.Register("known", "ch", "dev", 0, 0));
        // Known values are written before the failing and rejected calls so the final asserts show
        // that none of them overwrote saved data.
        PlayerPrefs.SetString("rank_info1", "1|Saved|1|1|9|0");
        PlayerConfig.SavePlayUserAreaId(7, 2);
        var statuses = new List<int>();
        GameEventManager.NetworkEvent listen = (id, status, reply) => statuses.Add(status);
        GameEventManager.NetworkResult += listen;
        try
        {
            // The server is disposed as the using ends, leaving the host pointing at an address
            // where nothing listens, so the next login fails with "error is :".
            using (GameServer closed = new GameServer()) ClientConnect.host = closed.AddressFor(ClientConnect.host);
            client.Login("other", "ch", 0, 0);
            Assert.True(Until(() => Logged("error is :") > 0));
            ClientConnect.host = game.AddressFor(ClientConnect.host);
            // With player creation off, the login for the unknown "other" gets a reply but must
            // not change saved data.
            game.LoginCreatesPlayers = false;
            Answered("login", () => client.Login("other", "ch", 0, 0));
            Answered("register", () => client.Register("known", "ch", "dev", 0, 0));
        }
        finally { GameEventManager.NetworkResult -= listen; }
        // Only the connection failure raised NetworkResult, with status -1; the two answered calls
        // raised none.
        Assert.Equal(new[] { -1 }, statuses);
        Assert.Equal("1|Saved|1|1|9|0", PlayerPrefs.GetString("rank_info1"));
        Assert.Equal((7, 2), (PlayerPrefs.GetInt("pc_userid"), PlayerPrefs.GetInt("pc_areaid")));
        Assert.Equal(0, Logged("!"));
    }

    [Fact]
    public void EachGameServerCallIsAnsweredAndHandled()
    {
        Start();
        ClientConnect c = ClientConnect.GetInstance();
        Answered("register", () => c.Register("u", "ch", "dev", 0, 0));
        // Registering stores user id 1 and area id 1 in prefs, which the later calls pass as their
        // ids.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("pc_userid"), PlayerPrefs.GetInt("pc_areaid")));
        Gacha_Return gacha = null;
        GameEventManager.NetworkGachaEvent listen = (status, reply) => gacha = reply;
        GameEventManager.NetworkGachaResult += listen;
        try { Answered("get_gacha", () => c.Get_Gacha(1, 1, 1)); }
        finally { GameEventManager.NetworkGachaResult -= listen; }
        // The coin total is expected to grow by the gacha value of 2888 from 1000.
        Assert.Equal((2, 2888, 1000 + 2888), (gacha.gacha_type, gacha.gacha_value, gacha.player_info.coin));
        var calls = new (string, Action)[]
        {
            ("login", () => c.Login("u", "ch", 1, 1)), ("rank", () => c.Rank(1, 1, 1)), ("load_buff", () => c.Load_buff(1, 1)),
            ("fight_begin", () => c.Fight_begin(1, 1)), ("fight_end", () => c.Fight_end(1, 1, 1, 1, 500, 100, 10, 0, 0, 1)),
            ("load_store", () => c.Load_store()), ("buy_gem", () => c.Buy_Gem(1, 1, 0)), ("buy_store", () => c.Buy_store(1, 1, 1, 0, 0)),
            ("buy_charactor", () => c.Buy_charactor(1, 1, 0, 0)), ("buy_effect", () => c.Buy_effect(1, 1, 0)),
            ("buy_ticket", () => c.Buy_ticket(1, 1, 0)), ("buy_buff", () => c.Buy_buff(1, 1, 0)), ("buy_coin", () => c.Buy_coin(1, 1, 0)),
            ("sign_in", () => c.Sign_in(1, 1)), ("get_achievement", () => c.Get_achievement(1, 1, "a1")),
            ("get_daily_task", () => c.Get_daily_task(1, 1, 0)), ("endless_end", () => c.Endless_End(1, 1, 1, 1, 1, 1, 10, 0, 0, 1, 60, 900)),
            ("stage_end", () => c.Stage_End(1, 1, 1, 1, 1, 1, 10, 0, 0, 1, 1, 1, 3)),
        };
        // Calls run one at a time, each waiting for its own reply before the next starts.
        foreach (var (action, call) in calls) Answered(action, call);
        // The endless_end call above passes 900 as its last argument, and the server keeps it as
        // player 1's best score.
        Assert.Equal(900, game.FindPlayer(1).BestScore);
        Assert.Equal(0, Logged("!"));
    }

    [Fact]
    public void NativeCallLoginLogsDownloadThenLogin()
    {
        Start();
        GameObject stats = GameObject.Find("StatsForCompany");
        // The payload is pipe-separated uuid, channel, device and version, plus a fifth field that
        // is not checked.
        stats.SendMessage("NativeCallLogin", "uuid-1|ch|dev|1.0.1|sim");
        Assert.True(Until(() => logs.Received.Count > 0));
        Dictionary<string, string> f = logs.ReceivedOf("log_download").Single();
        Assert.Equal(("uuid-1", "ch", "dev", "1.0.1"), (f["uuid"], f["channel"], f["device"], f["version"]));
        // The same login sent a second time must produce log_login rather than another
        // log_download.
        stats.SendMessage("NativeCallLogin", "uuid-1|ch|dev|1.0.1|sim");
        Assert.True(Until(() => logs.Received.Count > 1));
        Assert.Equal("uuid-1", logs.ReceivedOf("log_login").Single()["uuid"]);
        Assert.Equal(0, Logged("!"));
    }

    [Fact]
    public void PaymentsGiftAndGameLogsReachLogServer()
    {
        Start();
        GameObject stats = GameObject.Find("StatsForCompany");
        LogClientConnect log = LogClientConnect.GetInstance();
        float payed = GameData.RMBPayed;
        stats.SendMessage("NativeCallPaying", "order-1|6|001|1");
        stats.SendMessage("NativeCallPaied", "order-1|6");
        log.LogBuy(1, 2);
        log.LogEndless(60, 900, 0, 6, 1, 1, 0, 0, 0, 0);
        log.LogStage(3, 60, 1, 3, 6, 1, 1);
        log.GameGift();
        // The gift's client-side reply is awaited too, since its debug lines are checked below.
        Assert.True(Until(() => logs.Received.Count == 6 && Logged("game_gift*****") > 0));
        // Entries are sorted by action because the order in which they arrive is not fixed.
        Assert.Equal(new[] { "game_gift", "log_buy", "log_endless", "log_order", "log_pay", "log_stage" }, logs.Received.Select(r => r.action).OrderBy(a => a));
        Dictionary<string, string> order = logs.ReceivedOf("log_order").Single();
        Assert.Equal(("order-1", "6", "68 GoldEggs"), (order["order_name"], order["order_value"], order["order_type"]));
        Assert.Equal("6", logs.ReceivedOf("log_pay").Single()["order_value"]);
        // Only the paid message is expected to add the order value of 6 to RMBPayed.
        Assert.Equal(payed + 6, GameData.RMBPayed);
        // Each value line must be logged exactly once.
        Assert.Equal((1, 1), (Logged("value = 2|1000;3|10"), Logged("value = 3|20")));
        Assert.Equal(1, Logged("array 2|1000;3|10 name welcome title Welcome content A gift"));   // the gift's texts without quotes
        Assert.Equal(0, Logged("!"));
    }
}
