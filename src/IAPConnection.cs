/*
 * A lazily created singleton that starts Google Play purchases by product ID string. Each Buy
 * method consumes and then purchases one product through GoogleIAB. The outcome comes back through
 * GoogleIABManager events, which MyGoogleIABEventListener handles to credit the item. The product
 * ID strings here must match the ones that the listener queries and compares.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IAPConnection
{
	private const int IAP_CONNECTION_TIME_OUT = 60;
	
	/// <summary>
	/// __Internal binds these declarations to native functions linked into the app binary itself,
	/// which is how Unity iOS plugins are linked.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern bool CanPurchase ();
	
	[DllImport ("__Internal")]
	private static extern void Buy2000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy5000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy12000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy21000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy32000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy45000C ();
	
	[DllImport ("__Internal")]
	private static extern void Buy99999C ();
	
	[DllImport ("__Internal")]
	private static extern void BuyiAD ();
	
	[DllImport ("__Internal")]
	private static extern void Buy2Minetes ();
	
	[DllImport ("__Internal")]
	private static extern void Buy5Minutes ();
	
	[DllImport ("__Internal")]
	private static extern void BuyFullPackage ();
	
	[DllImport ("__Internal")]
	private static extern void RestorePurchase ();
	
	/// <summary>
	/// Backs the Purchasing property; the class itself never changes it.
	/// </summary>
	private bool _purchasing;
	
	private static IAPConnection _instance;
	
	private IAPConnection ()
	{
		
	}
	
	/// <summary>
	/// Creates the single instance on the first call; the private constructor keeps other code from
	/// making more.
	/// </summary>
	public static IAPConnection GetInstance ()
	{
		if (_instance == null) {
			_instance = new IAPConnection ();
		}
		
		return _instance;
	}
	
	public void ReadProductInfo ()
	{
                        
	}
	
	public bool NetworkActive ()
	{		
		// Returns true without checking connectivity.
		return true;
	}

	/// <summary>
	/// Consuming first clears any earlier purchase of js_2000c that is still owned, because Google
	/// Play won't sell a consumable again while a prior purchase of it is unconsumed. The same
	/// pattern repeats in every Buy method below.
	/// </summary>
	public void Buy2000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_2000c");
		GoogleIAB.purchaseProduct("js_2000c");
	}
	
	public void Buy5000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_5000c");
		GoogleIAB.purchaseProduct("js_5000c");
	}
	
	public void Buy12000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_12000c");
		GoogleIAB.purchaseProduct("js_12000c");
	}
	
	public void Buy21000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_21000c");
		GoogleIAB.purchaseProduct("js_21000c");
	}
	
	public void Buy32000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_32000c");
		GoogleIAB.purchaseProduct("js_32000c");
	}
	
	public void Buy45000Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_45000c");
		GoogleIAB.purchaseProduct("js_45000c");
	}
	
	public void Buy99999Corns ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_99999c");
		GoogleIAB.purchaseProduct("js_99999c");
	}
	
	public void BuyiADRemove ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_ads");
		GoogleIAB.purchaseProduct("js_ads");
	}
		
	public void Buy2Min ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_2min");
		GoogleIAB.purchaseProduct("js_2min");
	}
	
	public void Buy5Min ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_5min");
		GoogleIAB.purchaseProduct("js_5min");
	}
		
	public void BuyFullPack ()
	{
		// 强制将消费的商品消费掉
		GoogleIAB.consumeProduct("js_full");
		GoogleIAB.purchaseProduct("js_full");
	}	
	
	public void RestorePurchaseEx ()
	{
		
	}
	
	public bool Purchasing {
		get {
			return _purchasing;
		}
		
		set {
			_purchasing = value;
		}
	}
}
