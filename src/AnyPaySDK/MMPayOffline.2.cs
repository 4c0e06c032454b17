using UnityEngine;
using System.Collections.Generic;

namespace AnyPaySDK
{
	public class MMPayOffline : PayFunc
	{
		static MMPayOffline instance = null;
		Dictionary<ProductName, ProductInfo> dict=null;
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each ProductName may appear only once.
		/// </summary>
		private MMPayOffline()
		{
			dict = new Dictionary<ProductName, ProductInfo>();
			dict.Add(ProductName.GoldEggs01, new ProductInfo("101", 6.0f, "68 GoldEggs"));
			dict.Add(ProductName.GoldEggs02, new ProductInfo("102", 12.0f, "158 GoldEggs"));
			dict.Add(ProductName.GoldEggs03, new ProductInfo("103", 18, "268 GoldEggs"));
			dict.Add(ProductName.GoldEggs04, new ProductInfo("104", 28, "468 GoldEggs"));
			
			//bundles
			dict.Add(ProductName.Reborn, new ProductInfo("105", 2, "Reborn"));
			dict.Add(ProductName.FeiFei, new ProductInfo("106", 6, "Feifei"));
			dict.Add(ProductName.CRQ, new ProductInfo("107", 10, "CRQ"));
			dict.Add(ProductName.MysticalGoodyBags, new ProductInfo("108", 0.1f, "MysticalGoodyBags"));
			dict.Add(ProductName.DiscountGoodyBags, new ProductInfo("109", 0.01f, "DiscountGoodyBags"));
			dict.Add(ProductName.SuperGoodyBags, new ProductInfo("110", 30, "SuperGoodyBags"));
			dict.Add(ProductName.BigGoodyBags, new ProductInfo("111", 18, "BigGoodyBags"));
		}
		public static MMPayOffline GetInstance()
		{
			if(instance == null)
			{
				instance = new MMPayOffline();
			}
			return instance;
		}
		/// <summary>
		/// Unlisted products and platforms other than Android do nothing.
		/// </summary>
		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo info;
			if (dict.TryGetValue(key, out info))
			{
                if (Application.platform == RuntimePlatform.Android)
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject payment = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // The activity must expose a method named exactly "KeepMeOfflinePay"
                            // taking code, float price and both callback strings.
                            payment.Call("KeepMeOfflinePay", info.code, info.price, success, failed);
                        }
                    }
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
			}
		}
		/// <summary>
		/// Returns the first description whose code matches, or an empty string.
		/// </summary>
		public string GetProductDesc(string pointId)
		{
            foreach (KeyValuePair<AnyPaySDK.ProductName, ProductInfo> item in dict)
            {
                ProductInfo tempInfo = item.Value;
                if (string.Compare(tempInfo.code, pointId) == 0)
                {
                    return item.Value.description;
                }
            }
            return string.Empty;
		}
		/// <summary>
		/// Matches by enum name; an unlisted product returns 0.
		/// </summary>
		public float GetProductPrice(ProductName name)
		{
            foreach (KeyValuePair<AnyPaySDK.ProductName, ProductInfo> item in dict)
            {
                  
                if (string.Compare(item.Key.ToString(), name.ToString()) == 0)
                {
                    return item.Value.price;
                }
            }
            return 0.0f;
		}
		
		/// <summary>
		/// Only codes "101" to "104" grant currency, matching the counts in their descriptions;
		/// other codes give 0.
		/// </summary>
		public float GetVirtualCurrency(string pointId)
		{
            float count = 0;
            if (string.Compare("101", pointId) == 0)
            {
                count = 68;
            }
            else if (string.Compare("102", pointId) == 0)
            {
                count = 158;
            }
            else if (string.Compare("103", pointId) == 0)
            {
                count = 268;
            }
            else if (string.Compare("104", pointId) == 0)
            {
                count = 468;
            }
			return count;
		}
	}
}
