/*
 * Keeps one payment channel's product table and passes purchases to an Android activity method
 * through Unity's Java bridge. Each entry holds a code, a price and a description. GetInstance
 * builds the single instance on first use, and the constructor fills the table. Pay looks a
 * product up by its enum key. GetProductDesc looks it up by code string, and GetProductPrice by
 * enum name. GetVirtualCurrency does not use the table and keeps its own copy of the four GoldEggs
 * codes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnyPaySDK
{
	public class BaiduMMPay:PayFunc {
		/// <summary>
		/// Each ProductName appears at most once, because Add throws if a key repeats. Products
		/// left out of this table, such as WulingSuo, make Pay do nothing and make GetProductPrice
		/// return 0f.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict= new Dictionary<ProductName, ProductInfo>();
		private static BaiduMMPay instance;

		private BaiduMMPay(){
			dict.Add (ProductName.GoldEggs01, new ProductInfo("30000910550801", 6f, "68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02, new ProductInfo("30000910550802", 12f, "158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03, new ProductInfo("30000910550803", 18f, "268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04, new ProductInfo("30000910550804", 28f, "468 GoldEggs"));	
			dict.Add (ProductName.Reborn, new ProductInfo("30000910550805", 2f, "Reborn"));
			dict.Add (ProductName.FeiFei, new ProductInfo("30000910550813", 6f, "Feifei"));
			dict.Add (ProductName.CRQ, new ProductInfo("30000910550814", 10f, "CRQ"));
			dict.Add (ProductName.XinShouBags, new ProductInfo("30000910550812", 0.1f, "XinShouBags"));
			dict.Add (ProductName.PetsBags, new ProductInfo("30000910550809", 16f, "PetsBags"));
			dict.Add (ProductName.SuperUnlockBags, new ProductInfo("30000910550808", 30f, "SuperUnlockBags"));
			dict.Add (ProductName.ResourceBags, new ProductInfo("30000910550810", 18f, "ResourceBags"));
			dict.Add (ProductName.PowerBags, new ProductInfo("30000910550811", 5f, "PowerBags"));
			dict.Add (ProductName.MaxUpgrade, new ProductInfo("30000910550807", 12f, "MaxUpgrade"));
			dict.Add (ProductName.LinquAll, new ProductInfo("30000910550806", 2f, "LinquAll"));
		}

		/// <summary>
		/// The first call builds the instance and fills its table. Every later call returns that
		/// same object.
		/// </summary>
		public static BaiduMMPay GetInstance(){
			if (instance == null) {
				instance = new BaiduMMPay ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo info;
			// Reads the table of the shared instance. An unknown key ends the call without any
			// Java call being made.
			if (BaiduMMPay.GetInstance().dict.TryGetValue(key, out info))
			{
				if(Application.platform == RuntimePlatform.Android){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							Debug.Log ("BaiduPay cs " + info.code + " price " + info.price+ " success" + success + " failed " + failed);
							// The arguments go in the order code, price, success, failed, and must
							// match the activity method's parameters. The price is sent as a
							// float, so XinShouBags sends 0.1.
							jo.Call("BaiduPay", new object[]{ info.code, info.price, success, failed});
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Scans the table linearly and returns the first matching description. If no code
				// equals pointId, it returns an empty string.
				if (string.Compare (info.code, pointId) == 0) {
					ProductInfo v = pair.Value;
					return v.description;
				}
			}
			return string.Empty;
		}

		public float GetProductPrice(ProductName name){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				// Comparing enum names as strings matches the same entry a key lookup would. For
				// example, LinquAll returns 2f, and a product that is not in the table returns 0f.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// Only this channel's GoldEggs codes are recognised, giving 68, 158, 268 and 468. Any
			// other id returns 0.
			if (string.Compare ("30000910550801", pointId) == 0) {
				count = 68f;
			} else if (string.Compare ("30000910550802", pointId) == 0) {
				count = 158f;
			} else if (string.Compare ("30000910550803", pointId) == 0) {
				count = 268f;
			} else if (string.Compare ("30000910550804", pointId) == 0) {
				count = 468f;
			} 
			return count;
		}
	}
}
