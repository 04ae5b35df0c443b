/*
 * Subscribes to Google Play billing events while enabled and reacts to them. When billing is
 * supported it queries the store for the eleven product IDs. Inventory results, verification data
 * and consume results are only logged. A successful purchase is turned into a tag for
 * GameEngine.PurchaseCorns and the product is consumed, while a failed purchase sends the tag
 * FAIL. OnDisable removes the handlers, so a disabled or destroyed listener gets no further
 * events.
 */
using UnityEngine;

public class MyGoogleIABEventListener : MonoBehaviour {
	
	/// <summary>
	/// Runs each time the component is enabled. The explicit delegate wrappers subscribe the same
	/// methods that OnDisable later removes by method group.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += new System.Action(billingSupportedEvent);
		GoogleIABManager.billingNotSupportedEvent += new System.Action<string>(billingNotSupportedEvent);
		GoogleIABManager.queryInventorySucceededEvent += new System.Action<System.Collections.Generic.List<GooglePurchase>,System.Collections.Generic.List<GoogleSkuInfo>>(queryInventorySucceededEvent);
		GoogleIABManager.queryInventoryFailedEvent += new System.Action<string>(queryInventoryFailedEvent);
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new System.Action<string,string>(purchaseCompleteAwaitingVerificationEvent);
		GoogleIABManager.purchaseSucceededEvent += new System.Action<GooglePurchase>(purchaseSucceededEvent);
		GoogleIABManager.purchaseFailedEvent += new System.Action<string>(purchaseFailedEvent);
		GoogleIABManager.consumePurchaseSucceededEvent += new System.Action<GooglePurchase>(consumePurchaseSucceededEvent);
		GoogleIABManager.consumePurchaseFailedEvent += new System.Action<string>(consumePurchaseFailedEvent);
	}
	
	
	/// <summary>
	/// Removal by method group works because a new delegate for the same target and method compares
	/// equal to the one added in OnEnable. Without this, the static events would keep calling a
	/// disabled listener.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;						
	}
	
	
	void billingSupportedEvent()
	{
		Debug.Log( GetType().ToString() + "billingSupportedEvent");
		
		// These eleven IDs are the same strings that IAPConnection purchases and
		// purchaseSucceededEvent compares against; a product left out here is not queried.
		string[] skus = {"js_2000c", "js_5000c", "js_12000c", "js_21000c", "js_32000c", "js_45000c", "js_99999c", "js_ads", "js_2min", "js_5min", "js_full"};
		GoogleIAB.queryInventory(skus);
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( GetType().ToString() + "billingNotSupportedEvent: " + error );
	}
	
	
	/// <summary>
	/// Only logs the counts and each SKU's ID, title and price; nothing is stored.
	/// </summary>
	void queryInventorySucceededEvent( System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus )
	{
		Debug.Log( GetType().ToString() + string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	
		for( int i = 0; i < skus.Count; i++ )
		{
			Debug.Log( GetType().ToString() + " sku["+ i + "].productId=" + skus[i].productId );
			Debug.Log( GetType().ToString() + " sku["+ i + "].title=" + skus[i].title );
			Debug.Log( GetType().ToString() + " sku["+ i + "].price=" + skus[i].price );
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( GetType().ToString() + "queryInventoryFailedEvent: " + error );
	}
	
	
	/// <summary>
	/// Logs the raw purchase data and signature; this handler does no verification.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( GetType().ToString() + "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	/// <summary>
	/// Maps the product ID to a PurchaseCorns tag, for example js_12000c gives 12000C and js_ads
	/// gives IADRemove, then consumes the product so it can be bought again. The ID strings are
	/// distinct, so at most one branch runs; an ID that matches none is neither credited nor
	/// consumed.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( GetType().ToString() + "purchaseSucceededEvent: " + purchase );
				     
        if (purchase.productId.Equals("js_2000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("2000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_2000c");
        }
        
        if (purchase.productId.Equals("js_5000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("5000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_5000c");
        }
        
        if (purchase.productId.Equals("js_12000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("12000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_12000c");
        }
        
		if (purchase.productId.Equals("js_21000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("21000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_21000c");
        }
		
		if (purchase.productId.Equals("js_32000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("32000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_32000c");
        }
					
		if (purchase.productId.Equals("js_45000c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("45000C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_45000c");
        }
        
		if (purchase.productId.Equals("js_99999c"))
        {
        	GameEngine.GetInstance().PurchaseCorns("99999C");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_99999c");
        }
        
        if (purchase.productId.Equals("js_ads"))
        {
        	GameEngine.GetInstance().PurchaseCorns("IADRemove");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_ads");
        }
        
        if (purchase.productId.Equals("js_2min"))
        {
        	GameEngine.GetInstance().PurchaseCorns("2MIN");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_2min");
        }
        
        if (purchase.productId.Equals("js_5min"))
        {
        	GameEngine.GetInstance().PurchaseCorns("5MIN");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_5min");
        }
        
        if (purchase.productId.Equals("js_full"))
        {
        	GameEngine.GetInstance().PurchaseCorns("FULL");
        	// 强制将消费的商品消费掉
			GoogleIAB.consumeProduct("js_full");
        }
    }
	
	
	/// <summary>
	/// Every purchase error reaches GameEngine as the same tag FAIL; the error text only goes to
	/// the log.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		Debug.Log( GetType().ToString() + "purchaseFailedEvent: " + error );		
		GameEngine.GetInstance().PurchaseCorns("FAIL");
	}
	
	
	/// <summary>
	/// Consume results are only logged, so a failed consume leaves the product owned and nothing
	/// here retries it.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( GetType().ToString() + "consumePurchaseSucceededEvent: " + purchase );		
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( GetType().ToString() + "consumePurchaseFailedEvent: " + error );		
	}
}
