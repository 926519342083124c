/*
 * Starts a purchase of a numbered store item through a payment path picked by channel type, then
 * passes the result to a Boo callable supplied by the caller. The constructor fills string-keyed
 * tables that map item numbers to display names, prices and channel product codes. Each purchase
 * method stores the callback, item and user in shared fields, registers a result handler on
 * GameMain, then starts the payment. The callback, item and user live in single fields, so a
 * purchase started before the last one finishes replaces them, and results go only to the newest
 * callback.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AppStoreProxy
{
	/// <summary>
	/// Both statics are excluded from serialization and shared by all instances, so they hold
	/// whichever order was started last.
	/// </summary>
	[System.NonSerialized]
	public static string orderId;
	[System.NonSerialized]
	public static string storeItemId;
	private GameMain m_game;
	private int m_otoId;

	public AppStoreProxy(GameMain p_game)
	{
		m_otoId = -1;
		m_game = p_game;

		// Keys are item numbers as strings. Every table needs the same keys: an item missing from
		// the price table makes purchaseItemForPayAug fail at int.Parse.
		m_nameLookup = new Hashtable{
			{"100", "10颗钻石"},
			{"101", "60颗钻石"},
			{"102", "520颗钻石"},
			{"103", "1050颗钻石"},
			{"104", "3400颗钻石"},
			{"105", "5800颗钻石"},
			{"106", "11000颗钻石"},
			{"107", "25000颗钻石"}
		}; 

		// Prices are whole-unit strings, and purchaseItemForPayAug multiplies them by 100. For
		// example, item "101" priced "6" is sent as "600".
		m_priceLookup = new Hashtable{
			{"100", "1"},
			{"101", "6"},
			{"102", "50"},
			{"103", "98"},
			{"104", "298"},
			{"105", "488"},
			{"106", "898"},
			{"107", "1998"}
		};

		m_xiaomiSKU = new Hashtable{
			{"100", "com.garririx.zlq.d1"},
			{"101", "com.garririx.zlq.d6"},
			{"102", "com.garririx.zlq.d50"},
			{"103", "com.garririx.zlq.d98"},
			{"104", "com.garririx.zlq.d298"},
			{"105", "com.garririx.zlq.d488"},
			{"106", "com.garririx.zlq.d898"},
			{"107", "com.garririx.zlq.d1998"}
		};
	}
	/// <summary>
	/// "__Internal" binds these to native functions linked statically into the iOS player.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern void _loadStore();
	[DllImport ("__Internal")]
	public static extern bool _canMakePurchases();
	[DllImport ("__Internal")]
	public static extern void _requestProductData();  
	[DllImport ("__Internal")]
	public static extern void _purchase(string id);  

	private string m_sku;

	private Hashtable m_skuLookup;

	/// <summary>
	/// Returns the sentinel "ITEM_NOT_DEFINED" instead of null when the key is missing or its value
	/// is not a string. The name and price lookups below follow the same rule.
	/// </summary>
	private string getSKUbyItemNumber(string itemNumber)
	{
		var ret = m_skuLookup[itemNumber] as string;

		return (null != ret) ? ret : "ITEM_NOT_DEFINED";
	}

	private Hashtable m_nameLookup;

	private string getNamebyItemNumber(string itemNumber)
	{
		var ret = m_nameLookup[itemNumber] as string;
		
		return (null != ret) ? ret : "ITEM_NOT_DEFINED";
	}

	private Hashtable m_priceLookup;
	
	private string getPricebyItemNumber(string itemNumber)
	{
		var ret = m_priceLookup[itemNumber] as string;
		
		return (null != ret) ? ret : "ITEM_NOT_DEFINED";
	}

	public virtual void purchaseItem(string itemNumber, Boo.Lang.ICallable p_callback, string userId, int p_otoId)
	{
		m_otoId = p_otoId;
		purchaseItem (itemNumber, p_callback, userId);
	}
	/// <summary>
	/// Only the channel types "cps" and "lianyun" start a purchase. Any other type returns at once
	/// and never invokes the callback.
	/// </summary>
	public virtual void purchaseItem(string itemNumber, Boo.Lang.ICallable p_callback, string userId)
	{
		if (Environment.getChannelType () == "cps")
		{
			purchaseItemForAndroid(itemNumber, p_callback, userId);
		}
		else if (Environment.getChannelType() == "lianyun")
		{
			purchaseItemForPayAug(itemNumber, p_callback, userId);
		}
	}
	private void purchaseItemForPayAug(string itemNumber, Boo.Lang.ICallable callback, string userId)
	{
		var name = getNamebyItemNumber(itemNumber);
		// For an unknown item the price lookup returns the sentinel, so int.Parse throws
		// FormatException before any field or handler is set.
		int price = int.Parse(getPricebyItemNumber(itemNumber)) * 100;
			       
		UnityEngine.Debug.Log ("Start to purchase item: " + itemNumber + " from PayAug.");
		m_call = callback;
		m_itemId = itemNumber;
		m_userId = userId;

		// The handler is registered before the payment starts, so the result can be routed back to
		// onPurchaseFinishedForPayAug.
		m_game.payAugPurchaseCallback = new StringCallback(onPurchaseFinishedForPayAug);
		string ticks = System.DateTime.Now.Ticks.ToString ();
		// The format is prefix, lowercased channel, user, item, then the current tick count. The
		// ticks keep repeated purchases of the same item by the same user from sharing an id.
		orderId = "bask-" + Environment.getChannel().ToLower() + "-" + userId + "-" + itemNumber + "-" + ticks;
		storeItemId = itemNumber;
		string xSKU = itemNumber.ToString();
		// For one specific channel name, the product code comes from the last lookup table instead
		// of the plain item number. A non-string entry is converted to string first.
		if (Environment.getChannel() == "Xiaomi") {
			object obj = m_xiaomiSKU[itemNumber] ;
			if (!(obj is string)) obj = (string)((object) System.Convert.ChangeType(obj, typeof(string)));
			xSKU = (string)obj;
		}

		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add ("price", price.ToString ());
		param.Add ("productName", name);
		param.Add ("orderId", orderId);
		param.Add ("cpprivateinfo", userId);
		param.Add ("productCode", xSKU);
		param.Add ("count", "1");

		UnityEngine.Debug.Log ("orderId: " + orderId + ", productName: " + name + ", productCode: " + xSKU);
		PayAug.startPay (param);
	}
	private void onPurchaseFinishedForPayAug(string message)
	{
		UnityEngine.Debug.Log ("AppStoreProxy: "+message);
		// Forwards only the raw message. Unlike the other handlers, it adds no item id or success
		// flag.
		m_call.Call(new object[]{message});
	}
	private Boo.Lang.ICallable m_call;
	private string m_itemId;
	private string m_userId;
	/// <summary>
	/// Looks up the SKU in m_skuLookup, clears the transaction id, registers the iOS result handler
	/// and hands the SKU to the native _purchase call.
	/// </summary>
	private void purchaseItemForIOS(string itemNumber, Boo.Lang.ICallable callback, string userId)
	{
		m_sku = getSKUbyItemNumber (itemNumber);
		UnityEngine.Debug.Log ("Start to purchase item: " + m_sku + " from App store.");
		m_call = callback;
		m_itemId = itemNumber;
		m_userId = userId;
		m_transactionId = string.Empty;
		m_game.appPurchaseCallback = new StringCallback(this.onPurchaseFinishedForIOS);
		_purchase (m_sku); 
	}
	private void purchaseItemForAndroid(string itemNumber, Boo.Lang.ICallable callback, string userId)
	{
		UnityEngine.Debug.Log ("Start to purchase item: " + itemNumber + " from Ali store.");
		m_call = callback;
		m_itemId = itemNumber;
		m_userId = userId;
		m_game.appPurchaseCallback = new CallableDelegate(this.onPurchaseFinishedForAndroid);
		// The user and item ids are appended to the query string unescaped. The result comes back
		// through onPurchaseFinishedForAndroid.
		string url = Environment.getPurchaseURL() + GameServerPath.CREATE_PAYMENT + "?userId=" + m_userId + "&itemId=" + m_itemId;
		WebViewHelper.InitWithFullScreen (url);
	}

	private string m_transactionId;
	public virtual void onPurchaseFinishedForIOS(string receipt)
	{
		// A null or empty receipt counts as failure. The callback receives [itemId, success flag,
		// receipt].
		if (receipt == string.Empty || receipt == null) {
			UnityEngine.Debug.Log ("Error in onAppPurchasedFinished");
			m_call.Call (new object[]{m_itemId, false, receipt});
		} else {
			m_call.Call (new object[]{m_itemId, true, receipt});
		}
	}

	public virtual void onPurchaseFinishedForAndroid(string outradeNo, string tradeNo, string sign)
	{
		// An empty or null outradeNo counts as failure. The argument order here is [outradeNo,
		// tradeNo, sign, success flag, itemId], which differs from the iOS handler.
		if (outradeNo == string.Empty || outradeNo == null) {
			UnityEngine.Debug.Log ("Error in onAppPurchasedFinished");
			m_call.Call (new object[]{outradeNo, tradeNo, sign, false, m_itemId});
		} else {
			m_call.Call (new object[]{outradeNo, tradeNo, sign, true, m_itemId});
			}
	}

	private System.Collections.Hashtable m_xiaomiSKU;

}
