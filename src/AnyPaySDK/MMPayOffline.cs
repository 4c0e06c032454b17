/*
 * Keeps eleven products with codes from "101" to "111" and sends purchases to the Android
 * activity's ThreeConnPay method. GetInstance lazily builds the single instance, whose constructor
 * fills the table. Pay reads the table by enum key. GetProductDesc reads it by code, and
 * GetProductPrice by enum name. GetVirtualCurrency maps the GoldEggs codes "101" to "104" to 68,
 * 158, 268 and 468.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AnyPaySDK
{
	public class MMPayOffline: PayFunc {
		/// <summary>
		/// Holds eleven entries. Any ProductName missing here makes Pay do nothing and makes
		/// GetProductPrice return 0f.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict= new Dictionary<ProductName, ProductInfo>();
		private static MMPayOffline instance;

		private MMPayOffline(){
			dict.Add (ProductName.GoldEggs01, new ProductInfo("101", 6f, "68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02, new ProductInfo("102", 12f, "158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03, new ProductInfo("103", 18f, "268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04, new ProductInfo("104", 28f, "468 GoldEggs"));	
			dict.Add (ProductName.Reborn, new ProductInfo("105", 2f, "Reborn"));
			dict.Add (ProductName.FeiFei, new ProductInfo("106", 6f, "Feifei"));
			dict.Add (ProductName.CRQ, new ProductInfo("107", 10f, "CRQ"));
			dict.Add (ProductName.MysticalGoodyBags, new ProductInfo("108", 0.1f, "MysticalGoodyBags"));
			// This is the smallest price in the table. It is passed to Java unchanged as a float.
			dict.Add (ProductName.DiscountGoodyBags, new ProductInfo("109", 0.01f, "DiscountGoodyBags"));
			dict.Add (ProductName.SuperGoodyBags, new ProductInfo("110", 30f, "SuperGoodyBags"));
			dict.Add (ProductName.BigGoodyBags, new ProductInfo("111", 18f, "BigGoodyBags"));
		}

		/// <summary>
		/// The first call creates the instance. Later calls return the same one.
		/// </summary>
		public static MMPayOffline GetInstance(){
			if (instance == null) {
				instance = new MMPayOffline ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo info;
			// If the key is not in the table, no Java call is made.
			if (MMPayOffline.GetInstance().dict.TryGetValue(key, out info))
			{
				if(Application.platform == RuntimePlatform.Android){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							// Sends four arguments: code, price, success, failed. For
							// SuperGoodyBags that is "110", 30, success, failed.
							jo.Call("ThreeConnPay", new object[]{ info.code, info.price, success, failed});
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Scans for an exact code match and returns its description, or an empty string
				// when there is none.
				if (string.Compare (info.code, pointId) == 0) {
					ProductInfo v = pair.Value;
					return v.description;
				}
			}
			return string.Empty;
		}

		public float GetProductPrice(ProductName name){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				// Matches by enum name. For example, BigGoodyBags returns 18f, and an absent
				// product returns 0f.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// These literals must match the GoldEggs codes in the constructor. Any other id, such
			// as "105", gives 0.
			if (string.Compare ("101", pointId) == 0) {
				count = 68f;
			} else if (string.Compare ("102", pointId) == 0) {
				count = 158f;
			} else if (string.Compare ("103", pointId) == 0) {
				count = 268f;
			} else if (string.Compare ("104", pointId) == 0) {
				count = 468f;
			} 
			return count;
		}
	}
}
