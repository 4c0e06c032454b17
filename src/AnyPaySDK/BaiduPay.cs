/*
 * Maps products to this channel's numeric string codes, prices and descriptions, and sends
 * purchases to the current Android activity. A single lazily created instance owns the table,
 * which Pay, GetProductDesc and GetProductPrice all read. Unlike the four-argument channels, Pay
 * also sends each product's description. GetVirtualCurrency maps only the GoldEggs codes to
 * currency, using literals that must stay in step with the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnyPaySDK
{
	public class BaiduPay:PayFunc {
		/// <summary>
		/// Holds seventeen products, including WulingSuo, DaimengBags and ZhuangbBags. Adding the
		/// same key twice would make the constructor throw.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict= new Dictionary<ProductName, ProductInfo>();
		private static BaiduPay instance;

		private BaiduPay(){
			dict.Add (ProductName.GoldEggs01, new ProductInfo("5152", 6f, "68 GoldEggs"));
			dict.Add (ProductName.GoldEggs02, new ProductInfo("5153", 12f, "158 GoldEggs"));
			dict.Add (ProductName.GoldEggs03, new ProductInfo("5154", 18f, "268 GoldEggs"));
			dict.Add (ProductName.GoldEggs04, new ProductInfo("5155", 28f, "468 GoldEggs"));	
			dict.Add (ProductName.Reborn, new ProductInfo("5156", 2f, "Reborn"));
			dict.Add (ProductName.FeiFei, new ProductInfo("5164", 6f, "Feifei"));
			dict.Add (ProductName.CRQ, new ProductInfo("5165", 10f, "CRQ"));
			dict.Add (ProductName.XinShouBags, new ProductInfo("5163", 0.1f, "XinShouBags"));
			dict.Add (ProductName.PetsBags, new ProductInfo("5160", 16f, "PetsBags"));
			dict.Add (ProductName.SuperUnlockBags, new ProductInfo("5159", 30f, "SuperUnlockBags"));
			dict.Add (ProductName.ResourceBags, new ProductInfo("5161", 18f, "ResourceBags"));
			dict.Add (ProductName.PowerBags, new ProductInfo("5162", 5f, "PowerBags"));
			dict.Add (ProductName.MaxUpgrade, new ProductInfo("5158", 12f, "MaxUpgrade"));
			dict.Add (ProductName.LinquAll, new ProductInfo("5157", 2f, "LinquAll"));
			dict.Add (ProductName.WulingSuo, new ProductInfo("5739", 6f, "WulingSuo"));
			dict.Add (ProductName.DaimengBags, new ProductInfo("5740", 16f, "DaimengBags"));
			dict.Add (ProductName.ZhuangbBags, new ProductInfo("5741", 18f, "ZhuangbBags"));
		}

		/// <summary>
		/// The first call builds the table. Later calls reuse the same instance.
		/// </summary>
		public static BaiduPay GetInstance(){
			if (instance == null) {
				instance = new BaiduPay ();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{	
			ProductInfo info;
			// If the key is not in the table, nothing is sent and no callback string is used.
			if (BaiduPay.GetInstance().dict.TryGetValue(key, out info))
			{
				if(Application.platform == RuntimePlatform.Android){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							// Logs the code, price and both callback strings before the Java call.
							Debug.Log ("BaiduPay cs " + info.code + " price " + info.price+ " success" + success + " failed " + failed);
							// The description sits between code and price, so the Java method
							// takes five arguments. For Reborn that is "5156", "Reborn", 2,
							// success, failed.
							jo.Call("BaiduPay", new object[]{ info.code, info.description, info.price, success, failed});
						}
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				}
			}
		}

		public string GetProductDesc(string pointId){
			foreach (KeyValuePair<ProductName, ProductInfo> pair in dict) {
				ProductInfo info = pair.Value;
				// Finds the product by code. For example, "5161" returns "ResourceBags", and an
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
				// Matches by enum name. For example, PowerBags returns 5f, and a product that is
				// not in the table returns 0f.
				if (string.Compare (pair.Key.ToString (), name.ToString ()) == 0) {
					ProductInfo info = pair.Value;
					return info.price;
				}
			}
			return 0f;
		}

		public float GetVirtualCurrency(string pointId){
			float count = 0;
			// Only "5152" to "5155" give currency (68, 158, 268, 468). Every other id gives 0.
			if (string.Compare ("5152", pointId) == 0) {
				count = 68f;
			} else if (string.Compare ("5153", pointId) == 0) {
				count = 158f;
			} else if (string.Compare ("5154", pointId) == 0) {
				count = 268f;
			} else if (string.Compare ("5155", pointId) == 0) {
				count = 468f;
			} 
			return count;
		}
	}
}
