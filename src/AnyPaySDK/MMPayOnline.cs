/*
 * Keeps one lazily created instance holding a fixed table from ProductName to product code, price
 * and description. Pay looks a product up in that table and, on Android only, passes its code,
 * price and the two callback strings to a Java method on the current Unity activity. The lookup
 * methods scan the same table by code or by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnyPaySDK
{
	public class MMPayOnline : PayFunc
	{
		static MMPayOnline instance = null;

		/// <summary>
		/// Filled once in the constructor and only read afterwards. Dictionary.Add throws on a
		/// repeated key, so each ProductName can be listed only once.
		/// </summary>
		Dictionary<ProductName, ProductInfo> dict=null;

		private MMPayOnline()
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

		/// <summary>
		/// Creates the instance on the first call and returns that same one afterwards, so the
		/// table is built once per run.
		/// </summary>
		public static MMPayOnline GetInstance()
		{
			if(instance == null)
			{
				instance = new MMPayOnline();
			}
			return instance;
		}

		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo info;
			// A product missing from the table falls through with no Java call and no callback.
			if (dict.TryGetValue(key, out info))
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					// UnityPlayer.currentActivity is the running Android activity; the using
					// blocks dispose both Java handles after the call.
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject payment = jc.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							payment.Call("ThreeConnPay", info.code, info.price, success, failed);
						}
					}
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
				}
			}
		}

        /// <summary>
        /// Linear scan matching pointId against each entry's code. It returns the first match's
        /// description or an empty string, e.g. "105" gives "Reborn" and "999" gives empty.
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

        public float GetProductPrice(ProductName name)
        {
            foreach (KeyValuePair<AnyPaySDK.ProductName, ProductInfo> item in dict)
            {
                // Comparing the enum names gives the same match as comparing the keys; a product
                // not in the table yields 0.
                if (string.Compare(item.Key.ToString(), name.ToString()) == 0)
                {
                    return item.Value.price;
                }
            }
            return 0.0f;
        }

        /// <summary>
        /// Only codes 101 to 104 carry an amount, matching the numbers in their descriptions (101
        /// gives 68, 104 gives 468). Every other code, bundles included, returns 0.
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

	public struct ProductInfo
	{
		public string code;
		public float price;
		public string description;

		public ProductInfo(string code, float price, string description)
		{
			this.code = code;
			this.price = price;
			this.description = description;
		}
	}
}
