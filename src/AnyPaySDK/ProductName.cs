namespace AnyPaySDK
{
	/// <summary>
	/// Every product that a channel can sell. The order follows BasePay's codes "001" to "017",
	/// then the first-charge pack (in no channel table), then the older MM bags ("108" to "111").
	/// </summary>
	public enum ProductName {
		GoldEggs01, GoldEggs02, GoldEggs03, GoldEggs04, Reborn, LinquAll, MaxUpgrade,
		SuperUnlockBags, PetsBags, ResourceBags, PowerBags, XinShouBags, FeiFei, CRQ, WulingSuo,
		DaimengBags, ZhuangbBags, ShouChongBags,
		MysticalGoodyBags, DiscountGoodyBags, SuperGoodyBags, BigGoodyBags
	}
}
