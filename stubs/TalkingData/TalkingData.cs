// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAItem, TDGAMission, TDGAVirtualCurrency): sends nothing.
using System.Collections.Generic;

public enum AccountType
{
    ANONYMOUS = 0,
}

/// <summary>
/// OnStart, OnEnd and OnEvent have empty bodies, so no session opens and no event is recorded,
/// whereas the real SDK starts a session and reports each event.
/// </summary>
public static class TalkingDataGA
{
    public static void OnStart(string appID, string channelId) { }
    public static void OnEnd() { }
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }
}

// Keeps the values it is given, so the game's setter calls can be checked.
public class TDGAAccount
{
    public string AccountId { get; private set; }
    public AccountType Type { get; private set; }

    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount { AccountId = accountId };
    }

    public void SetAccountType(AccountType type) { Type = type; }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { }
    public static void OnUse(string item, int itemNumber) { }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { }
    public static void OnCompleted(string missionId) { }
    public static void OnFailed(string missionId, string failedCause) { }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
        double virtualCurrencyAmount, string paymentType) { }
    public static void OnChargeSuccess(string orderId) { }
    public static void OnReward(double virtualCurrencyAmount, string reason) { }
}
