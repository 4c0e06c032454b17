/*
 * Uses the same seventeen products, codes and prices as the zero-padded "001" table, and calls the
 * activity's ThreePay method directly on the calling thread. GetInstance lazily creates and caches
 * the single instance, whose constructor fills the table. Pay looks up the entry, logs it, and
 * passes code, description, price and both callback strings to Java. The description and price
 * lookups scan the same table. GetVirtualCurrency matches its own literal list of GoldEggs codes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnyPaySDK
{
	public class BaseThreePay: PayFunc {
		/// <summary>
		/// Keyed by ProductName. A repeated key makes Add in the constructor throw, and a key that
		/// is missing here makes Pay return silently.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict = new Dictionary<ProductName, ProductInfo>();
		private static BaseThreePay instance;
		AndroidJavaClass klass = new AndroidJavaClass ("cn.cmgame.billing.api.GamePayUnity");

		private BaseThreePay(){
			dict.Add (ProductName.GoldEggs01, new ProductInfo("001", 6f, "68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02, new ProductInfo("002", 12f, "158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03, new ProductInfo("003", 18f, "268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04, new ProductInfo("004", 28f, "468 GoldEggs"));	
			dict.Add (ProductName.Reborn, new ProductInfo("005", 2f, "Reborn"));
			dict.Add (ProductName.LinquAll, new ProductInfo("006", 2f, "LinquAll"));
			dict.Add (ProductName.MaxUpgrade, new ProductInfo("007", 12f, "MaxUpgrade"));
			dict.Add (ProductName.SuperUnlockBags, new ProductInfo("008", 30f, "SuperUnlockBags"));
			dict.Add (ProductName.PetsBags, new ProductInfo("009", 16f, "PetsBags"));
			dict.Add (ProductName.ResourceBags, new ProductInfo("010", 18f, "ResourceBags"));
			dict.Add (ProductName.PowerBags, new ProductInfo("011", 5f, "PowerBags"));
			dict.Add (ProductName.XinShouBags, new ProductInfo("012", 0.1f, "XinShouBags"));
			dict.Add (ProductName.FeiFei, new ProductInfo("013", 6f, "Feifei"));
			dict.Add (ProductName.CRQ, new ProductInfo("014", 10f, "CRQ"));
			dict.Add (ProductName.WulingSuo, new ProductInfo("015", 6f, "WulingSuo"));
			dict.Add (ProductName.DaimengBags, new ProductInfo("016", 16f, "DaimengBags"));
			dict.Add (ProductName.ZhuangbBags, new ProductInfo("017", 18f, "ZhuangbBags"));
		}

		/// <summary>
		/// Only the first call constructs the instance. Every later call returns the cached one.
		/// </summary>
		public static BaseThreePay GetInstance(){
			if (instance == null) {
				instance = new BaseThreePay ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo info;
			// Looks the product up in the shared instance's table. An unknown key does nothing.
			if (BaseThreePay.GetInstance().dict.TryGetValue(key, out info))
			{
				if(Application.platform == RuntimePlatform.Android){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							// Logs the code, price and both callback strings before the call.
							Debug.Log ("ThreePay cs " + info.code + " price " + info.price+ " success" + success + " failed " + failed);
							// Sends five arguments, in the order the Java method expects. For
							// example, DaimengBags sends "016", "DaimengBags", 16, success,
							// failed.
							jo.Call("ThreePay", new object[]{ info.code, info.description, info.price, success, failed});
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Compares codes exactly. "13" does not match "013", so it returns an empty
				// string.
				if (string.Compare (info.code, pointId) == 0) {
					ProductInfo v = pair.Value;
					return v.description;
				}
			}
			return string.Empty;
		}

		public float GetProductPrice(ProductName name){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				// Matches by enum name and returns the price, or 0f when the product is absent.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// Only the ids "001" to "004" yield currency (68, 158, 268, 468). Anything else yields
			// 0.
			if (string.Compare ("001", pointId) == 0) {
				count = 68f;
			} else if (string.Compare ("002", pointId) == 0) {
				count = 158f;
			} else if (string.Compare ("003", pointId) == 0) {
				count = 268f;
			} else if (string.Compare ("004", pointId) == 0) {
				count = 468f;
			} 
			return count;
		}
	}
}
