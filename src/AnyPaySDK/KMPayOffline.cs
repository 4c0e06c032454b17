/*
 * Keeps nine products with codes from "QY00031CA001" to "QY00031CA009", and prices from 100 to
 * 1000. Pay sends the price to the Android activity's KMPay method as an integer. A single lazily
 * created instance holds the table for Pay and for the lookups by code and by enum name.
 * GetVirtualCurrency gives this channel's GoldEggs amounts, 20 to 168.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AnyPaySDK
{
	public class KMPayOffline: PayFunc {
		/// <summary>
		/// Holds only nine products, so a product such as XinShouBags is absent. Pay ignores it,
		/// and GetProductPrice returns 0f.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict= new Dictionary<ProductName, ProductInfo>();
		private static KMPayOffline instance;

		private KMPayOffline(){
			dict.Add (ProductName.GoldEggs01, new ProductInfo("QY00031CA001", 200f, "20 GoldEggs"));
			dict.Add (ProductName.GoldEggs02, new ProductInfo("QY00031CA002", 500f, "56 GoldEggs"));
			dict.Add (ProductName.GoldEggs03, new ProductInfo("QY00031CA003", 800f, "108 GoldEggs"));
			dict.Add (ProductName.GoldEggs04, new ProductInfo("QY00031CA004", 1000f, "168 GoldEggs"));	
			dict.Add (ProductName.Reborn, new ProductInfo("QY00031CA005", 200f, "Reborn"));
			dict.Add (ProductName.FeiFei, new ProductInfo("QY00031CA006", 600f, "Feifei"));
			dict.Add (ProductName.CRQ, new ProductInfo("QY00031CA007", 1000f, "CRQ"));
			dict.Add (ProductName.MysticalGoodyBags, new ProductInfo("QY00031CA008", 100f, "MysticalGoodyBag"));
			dict.Add (ProductName.BigGoodyBags, new ProductInfo("QY00031CA009", 800f, "BigGoodyBag"));
		}

		/// <summary>
		/// Creates the table on the first call and reuses it afterwards.
		/// </summary>
		public static KMPayOffline GetInstance(){
			if (instance == null) {
				instance = new KMPayOffline ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo info;
			if (KMPayOffline.GetInstance().dict.TryGetValue(key, out info))
			{
				if(Application.platform == RuntimePlatform.Android){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							// Casts the price to int before sending it. Every price here is a
							// whole number, so nothing is lost; 1000f is sent as 1000.
							jo.Call("KMPay", new object[]{ info.code, (int)info.price, success, failed});
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Returns the matching description, such as "BigGoodyBag" for "QY00031CA009". An
				// unmatched id returns an empty string.
				if (string.Compare (info.code, pointId) == 0) {
					ProductInfo v = pair.Value;
					return v.description;
				}
			}
			return string.Empty;
		}

		public float GetProductPrice(ProductName name){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				// Returns the price for the enum name, or 0f when the product is not in the table.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// Only the four GoldEggs codes give currency, and the amounts match their
			// descriptions. For example, "QY00031CA003" gives 108. Any other id, including the
			// Reborn code, gives 0.
			if (string.Compare ("QY00031CA001", pointId) == 0) {
				count = 20f;
			} else if (string.Compare ("QY00031CA002", pointId) == 0) {
				count = 56f;
			} else if (string.Compare ("QY00031CA003", pointId) == 0) {
				count = 108f;
			} else if (string.Compare ("QY00031CA004", pointId) == 0) {
				count = 168f;
			} 
			return count;
		}
	}
}
