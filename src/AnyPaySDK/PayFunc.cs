namespace AnyPaySDK
{
	/// <summary>
	/// What every payment channel, and PayToolkit in front of them, offers.
	/// </summary>
	public interface PayFunc {
		void Pay(ProductName key, string success, string failed);
		string GetProductDesc(string pointId);
		float GetProductPrice(ProductName name);
		float GetVirtualCurrency(string pointId);
	}
}
