/*
 * Keeps a product table with zero-padded codes from "001" to "017" and starts purchases on
 * Android. Instead of calling the activity directly, Pay posts a runnable to the activity's UI
 * thread, and that runnable makes the BasePay call. GetInstance lazily creates the only instance,
 * whose constructor fills the table. The description and price lookups scan that table.
 * GetVirtualCurrency recognises only the four GoldEggs codes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnyPaySDK
{
	public class BasePay: PayFunc {
		/// <summary>
		/// Holds seventeen entries. Their codes are compared as exact strings, so the leading zeros
		/// are part of each id.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict = new Dictionary<ProductName, ProductInfo>();
		private static BasePay instance;
		AndroidJavaClass klass = new AndroidJavaClass ("cn.cmgame.billing.api.GamePayUnity");

		private BasePay(){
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
		/// Creates the instance on the first call and returns the same one afterwards.
		/// </summary>
		public static BasePay GetInstance(){
			if (instance == null) {
				instance = new BasePay ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo infos;
			// An unknown key skips the whole Android dispatch.
			if (BasePay.GetInstance().dict.TryGetValue(key, out infos))
			{
				if(Application.platform == RuntimePlatform.Android){
					// jc and curActivity are not disposed. The runnable below captures curActivity
					// and uses it when the UI thread runs it, which may be after Pay has returned.
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

					curActivity.Call("runOnUiThread",
						new AndroidJavaRunnable(() =>
						{
							// Sends four arguments: code, price, success, failed. For GoldEggs03
							// that is "003", 18, success, failed.
							curActivity.Call("BasePay", new object[]{ infos.code, infos.price, success, failed});
						})
					);
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Returns the description of the first entry whose code equals pointId, or an
				// empty string when none matches.
				if (string.Compare (info.code, pointId) == 0) {
					ProductInfo v = pair.Value;
					return v.description;
				}
			}
			return string.Empty;
		}

		public float GetProductPrice(ProductName name){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				// Looks the product up by enum name. For example, WulingSuo returns 6f, and a
				// product that is not in the table returns 0f.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// Only "001" to "004" are recognised. An id such as "1" returns 0.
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
