/*
 * Routes purchases and catalogue queries to one of several payment back ends chosen by the
 * ChannelID property, each reached through its own GetInstance singleton. Pay, GetProductDesc,
 * GetProductPrice and GetVirtualCurrency share one switch keyed on channelID, so changing the
 * channel between calls redirects all of them at once. When test_pay is set, Pay skips every back
 * end and reports success directly to a scene object named in the callback string. GetPaymentType
 * maps the current channel to a display label.
 */
using UnityEngine;

namespace AnyPaySDK
{
	public class PayToolkit : PayFunc
	{
		public bool test_pay = false;  //测试专用

		/// <summary>
		/// The default channel is BaseThree until ChannelID is set; every routing method reads this
		/// field at call time.
		/// </summary>
		private ChannelID channelID = ChannelID.BaseThree;

		public ChannelID ChannelID { get { return channelID; } set { channelID = value; } }

		/// <summary>
		/// Filled lazily by GetInstance. The constructor is public, so other instances can also be
		/// made, each with its own channel and test_pay.
		/// </summary>
		static PayToolkit instance = null;

		public PayToolkit()
		{
		}

		public static PayToolkit GetInstance()
		{
			if (instance == null)
			{
				instance = new PayToolkit();
			}
			return instance;
		}

		public void Pay(ProductName name, string successCallback, string failureCallback = "")
		{
            if (test_pay)
            {
                // The success callback is read as "objectName|methodName|argument", e.g.
                // "Shop|OnPaid|101" finds the object named Shop and sends it OnPaid with "101".
                // Fewer than three parts ends the call with no message, and any parts after the
                // third are ignored.
                string[] tmpStrs = successCallback.Split('|');
                if (tmpStrs.Length < 3)
                    return;
                Debug.Log("names " + tmpStrs[0]);
                GameObject tmpGo = GameObject.Find(tmpStrs[0]);
                if (tmpGo != null)
                {
                    // DontRequireReceiver stops SendMessage from logging an error when no
                    // component has that method; a missing object is skipped silently.
                    tmpGo.SendMessage(tmpStrs[1], tmpStrs[2], SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                // failureCallback defaults to an empty string and is passed on unchanged. A
                // channel with no case here, such as MMStoreOnline, matches nothing and the call
                // has no effect.
                switch (channelID)
                {
                    case ChannelID.KeepMeOffline:
                        KMPayOffline.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.MMStoreOffline:
                        MMPayOffline.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.KeepMeOnline:
                        // The KeepMeOnline channel is served by MMPayOnline.
                        MMPayOnline.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.BasePay:
                        BasePay.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.BaiduPay:
                        BaiduPay.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.BaiduMMPay:
                        BaiduMMPay.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                    case ChannelID.BaseThree:
                        BaseThreePay.GetInstance().Pay(name, successCallback, failureCallback);
                        break;
                }
            }
		}



		public string GetPaymentType()
		{
			string sType = string.Empty;
			// MMStoreOffline and MMStoreOnline share one label, and any channel not listed returns
			// an empty string.
			if (channelID == ChannelID.MMStoreOffline)
			{
				sType = "三网SDK";
			}
			else if (channelID == ChannelID.MMStoreOnline)
			{
				sType = "三网SDK";
			}
			else if (channelID == ChannelID.KeepMeOffline)
			{
				sType = "点我线下SDK";
			}
			else if (channelID == ChannelID.KeepMeOnline)
			{
				sType = "点我线上SDK";
			}
			else if (channelID == ChannelID.BasePay)
			{
				sType = "基地支付";
			}
            else if (channelID == ChannelID.BaiduPay)
            {
                sType = "百度SDK";
            }
            else if (channelID == ChannelID.BaiduMMPay)
            {
                sType = "MMSDK";
            }
            else if (channelID == ChannelID.BaseThree)
            {
                sType = "基地三网";
            }
			return sType;
		}

		public string GetProductDesc(string pointId)
		{
			string productDesc = string.Empty;
			// Each back end answers from its own table; with no matching case the result stays an
			// empty string.
			switch (channelID)
			{
				case ChannelID.KeepMeOffline:
					productDesc = KMPayOffline.GetInstance().GetProductDesc(pointId);
					break;
				case ChannelID.MMStoreOffline:
					productDesc = MMPayOffline.GetInstance().GetProductDesc(pointId);
					break;
				case ChannelID.KeepMeOnline:
                    productDesc = MMPayOnline.GetInstance().GetProductDesc(pointId);
					break;
				case ChannelID.BasePay:
                    productDesc = BasePay.GetInstance().GetProductDesc(pointId);
					break;
                case ChannelID.BaiduPay:
                    productDesc = BaiduPay.GetInstance().GetProductDesc(pointId);
                    break;
                case ChannelID.BaiduMMPay:
                    productDesc = BaiduMMPay.GetInstance().GetProductDesc(pointId);
                    break;
                case ChannelID.BaseThree:
                    productDesc = BaseThreePay.GetInstance().GetProductDesc(pointId);
                    break;
			}

			return productDesc;
		}

		public float GetProductPrice(ProductName pname)
		{
			float price = 0.0f;
			// With no matching case the price stays 0.
			switch (channelID)
			{
				case ChannelID.KeepMeOffline:
					price = KMPayOffline.GetInstance().GetProductPrice(pname);
					break;
				case ChannelID.MMStoreOffline:
					price = MMPayOffline.GetInstance().GetProductPrice(pname);
					break;
				case ChannelID.KeepMeOnline:
                    price = MMPayOnline.GetInstance().GetProductPrice(pname);
					break;
				case ChannelID.BasePay:
                    price = BasePay.GetInstance().GetProductPrice(pname);
					break;
                case ChannelID.BaiduPay:
                    price = BaiduPay.GetInstance().GetProductPrice(pname);
                    break;
                case ChannelID.BaiduMMPay:
                    price = BaiduMMPay.GetInstance().GetProductPrice(pname);
                    break;
                case ChannelID.BaseThree:
                    price = BaseThreePay.GetInstance().GetProductPrice(pname);
                    break;
			}

			return price;
		}

		public float GetVirtualCurrency(string pointId)
		{
			float vc = 0;
			// With no matching case the amount stays 0, the same value MMPayOnline returns for an
			// unknown code, so callers cannot tell the two apart.
			switch (channelID)
			{
				case ChannelID.KeepMeOffline:
					vc = KMPayOffline.GetInstance().GetVirtualCurrency(pointId);
					break;
				case ChannelID.MMStoreOffline:
					vc = MMPayOffline.GetInstance().GetVirtualCurrency(pointId);
					break;
				case ChannelID.KeepMeOnline:
                    vc = MMPayOnline.GetInstance().GetVirtualCurrency(pointId);
					break;
				case ChannelID.BasePay:
                    vc = BasePay.GetInstance().GetVirtualCurrency(pointId);
					break;
                case ChannelID.BaiduPay:
                    vc = BaiduPay.GetInstance().GetVirtualCurrency(pointId);
                    break;
                case ChannelID.BaiduMMPay:
                    vc = BaiduMMPay.GetInstance().GetVirtualCurrency(pointId);
                    break;
                case ChannelID.BaseThree:
                    vc = BaseThreePay.GetInstance().GetVirtualCurrency(pointId);
                    break;
			}

			return vc;
		}
	}



}
