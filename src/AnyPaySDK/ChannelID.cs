namespace AnyPaySDK
{
	/// <summary>
	/// Payment channel that PayToolkit passes each call to, in PayToolkit.GetPaymentType's order.
	/// </summary>
	public enum ChannelID {
		MMStoreOffline, MMStoreOnline, KeepMeOffline, KeepMeOnline, BasePay, BaiduPay, BaiduMMPay, BaseThree
	}
}
