/*
 * Connects the game to the Tapjoy offer wall and turns Tapjoy virtual currency into in-game corns.
 * OnEnable subscribes handlers to Tapjoy's static events and OnDisable removes the same set.
 * Update periodically retries loading the offer wall placement and polls the currency balance. A
 * positive balance is spent in full on Tapjoy's side, and only the spend confirmation adds the
 * recorded amount to the user's corns, shows a message and reports a bonus. Most other handlers
 * only log.
 */
using System;
using UnityEngine;
using TapjoyUnity;

public class MyTapjoyEventScript : MonoBehaviour
{
	public TJPlacement offerwallPlacement;

	/// <summary>
	/// Counts frames since this object began updating. Both periodic checks in Update fire on its
	/// multiples.
	/// </summary>
	private int frameIndex = 0;
	/// <summary>
	/// The amount of a spend request that is still waiting for Tapjoy's answer. Zero means no spend
	/// is pending.
	/// </summary>
	private int _spendingBalance = 0;

	/// <summary>
	/// 360 frames is about six seconds at 60 frames per second. Every 360th frame is also a
	/// multiple of 180, so both checks run on that frame.
	/// </summary>
	private const int CURRENCY_QUERY_FRAME_GAP = 6 * 60;

	private static MyTapjoyEventScript _instance;


    private const int QUERY_TAPJOY_CONNECT_FRAME_GAP = 60 * 3;

    public static MyTapjoyEventScript GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so _instance is still null while the first OnEnable runs.
    /// </summary>
    void Start()
    {
    _instance = this;

    }


    /// <summary>
    /// Each += here has a matching -= in OnDisable. Keeping the two lists identical stops handlers
    /// from being added twice when the object is enabled again.
    /// </summary>
    void OnEnable ()
	{
		Debug.Log ("MyAdLog  PlacementExample Enable -- Adding Tapjoy Placement delegates");

		// Placement request, content, and dismiss delegates
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;

		// Video delegates
		TJPlacement.OnVideoStart += HandleVideoStart;
		TJPlacement.OnVideoError += HandleVideoError;
		TJPlacement.OnVideoComplete += HandleVideoComplete;

		// Tapjoy Currency Delegates
		Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;

		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;

		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;

		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

        Debug.Log("MyAdLog  Disabling OnEnable enter");
        // RequestOfferwall returns early until Tapjoy is connected, so Update retries it every 180
        // frames and polls the balance every 360.
        RequestOfferwall();
        Tapjoy.GetCurrencyBalance();
    }


	/// <summary>
	/// Creates the placement once and asks for its content. Later calls request again only when the
	/// content is not ready, so a wall that is already loaded is not fetched again.
	/// </summary>
	private void RequestOfferwall()
	{
		if (! Tapjoy.IsConnected)
		{
			return;
		}

        if (offerwallPlacement == null)
        {
            Debug.Log("MyAdLog  Disabling OnEnable create placement");

            // HandlePlacementRequestSuccess and HandlePlacementContentDismiss compare placement
            // names against this name.
            offerwallPlacement = TJPlacement.CreatePlacement("OfferWallPlacement");

            Debug.Log("MyAdLog  Disabling OnEnable start request content");
            offerwallPlacement.RequestContent();
        }
        else
        {
            if (!offerwallPlacement.IsContentReady())
            {
                offerwallPlacement.RequestContent();
            }
        }
    }

    void OnDisable()
    {
        Debug.Log("MyAdLog  Disabling and removing Tapjoy Delegates");


        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

        TJPlacement.OnVideoStart -= HandleVideoStart;
        TJPlacement.OnVideoError -= HandleVideoError;
        TJPlacement.OnVideoComplete -= HandleVideoComplete;

        // Tapjoy Currency Delegates
        Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;

        Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;

        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;

        Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
    }


    void Update()
    {
        frameIndex++;
        // At 60 frames per second this retries the placement about every 3 seconds.
        if (frameIndex % QUERY_TAPJOY_CONNECT_FRAME_GAP == 0)
        {
            RequestOfferwall();
        }
        if (frameIndex % CURRENCY_QUERY_FRAME_GAP == 0)
        {
            Tapjoy.GetCurrencyBalance();
        }
    }

	public void ShowOfferWall()
	{
        // Needs both a created placement and available content. Otherwise the player gets a
        // warning dialog instead.
        if (offerwallPlacement != null && offerwallPlacement.IsContentAvailable())
        {
            Debug.Log("MyAdLog  ShowOfferWall  call show content");
            offerwallPlacement.ShowContent();
        } else
        {
            MessageWindow.GetInstance().ShowWarning("Offer wall is still loading. Try later.");
        }
    }


	public void HandlePlacementRequestSuccess (TJPlacement placement)
	{
		Debug.Log ("MyAdLog  HandlePlacementRequestSuccess placement=" + placement.GetName());
		if (placement.IsContentAvailable() == true)
		{
			Debug.Log ("MyAdLog  Content available for " + placement.GetName());

			if (placement.GetName () == "OfferWallPlacement")
			{
				}
			} else {
				Debug.Log ("MyAdLog  No content available for " + placement.GetName ());
			}
	}

	/// <summary>
	/// Failures are only logged. The periodic RequestOfferwall call in Update asks again while the
	/// content is not ready.
	/// </summary>
	public void HandlePlacementRequestFailure (TJPlacement placement, string error)
	{
        Debug.Log("MyAdLog  HandlePlacementRequestFailure placement=" + placement.GetName());
        Debug.Log ("MyAdLog  Request for " + placement.GetName() + " has failed because: " + error);
	}

	public void HandlePlacementContentReady (TJPlacement placement)
	{
        Debug.Log("MyAdLog  HandlePlacementContentReady placement=" + placement.GetName());
        if (placement.IsContentAvailable()) 
		{
        } else {
            Debug.Log ("MyAdLog  no content");
        }
    }

	public void HandlePlacementContentShow (TJPlacement placement)
	{
        Debug.Log("MyAdLog  HandlePlacementContentShow placement=" + placement.GetName());
        
      
    }

	public void HandlePlacementContentDismiss (TJPlacement placement)
	{
        Debug.Log("MyAdLog  HandlePlacementContentDismiss  placement=" + placement.GetName());
        // Requests content again after the offer wall closes, so the next ShowOfferWall finds it
        // loaded.
        if (placement.GetName().Equals("OfferWallPlacement")) 
		{
            RequestOfferwall();
		} else if (placement.GetName().Equals("Int"))
		{
        }
    }

    void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest request, string productId)
    {
        Debug.Log ("MyAdLog  HandleOnPurchaseRequest");
        // Both kinds of action request are acknowledged at once, and no purchase or reward is
        // granted here.
        request.Completed ();
    }

    void HandleOnRewardRequest (TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log ("MyAdLog  HandleOnRewardRequest");
        request.Completed ();
    }

    /// <summary>
    /// The award and earned-currency callbacks only log. Corns come only through the spend path.
    /// </summary>
    public void HandleAwardCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log ("MyAdLog  HandleAwardCurrencySucceeded: currencyName: "  + currencyName + ", balance: " + balance);
	}

	public void HandleAwardCurrencyResponseFailure(string error)
	{
        Debug.Log("MyAdLog  HandleAwardCurrencyResponseFailure: " + error);
    }

    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
  

        // Example: a balance of 50 while nothing is pending sets _spendingBalance to 50 and spends
        // all 50. A balance answer that arrives before the spend reply is ignored, because
        // _spendingBalance is then non-zero.
        if (balance > 0 && _spendingBalance == 0)
        {
            // Coins are added once Tapjoy answers that the spend took effect, so a balance query
            // answered meanwhile, or a failed spend, awards nothing twice.
            _spendingBalance = balance;
            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
        Debug.Log("MyAdLog  HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("MyAdLog  HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
        // Grants the amount recorded when the spend was requested, not the balance passed in. With
        // 50 pending, 50 corns are added and the message reads "Got 50 coins…".
        if (_spendingBalance > 0)
        {
            int spent = _spendingBalance;
            // Cleared before the rewards are given, so the next balance poll may start a new
            // spend.
            _spendingBalance = 0;
            MessageWindow.GetInstance().ShowWarning("Got " + spent + " coins reward from offer wall. Have Fun.");

            UserManager.GetInstance().AddCorns(spent);

            // Reports the same amount to Umeng analytics as a bonus.
            Umeng.GA.Bonus(spent, Umeng.GA.BonusSource.Source10);
        }
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("MyAdLog  HandleSpendCurrencyResponseFailure: " + error);
        // Clearing the pending amount lets the next balance poll retry the whole spend.
        _spendingBalance = 0;
    }

    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        Debug.Log("MyAdLog  HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
    }

    public void HandleVideoStart (TJPlacement placement)
    {
        Debug.Log ("MyAdLog  HandleVideoStarted for placement " + placement.GetName ());
    }

    public void HandleVideoError (TJPlacement placement, string message)
    {
        Debug.Log ("MyAdLog  HandleVideoError for placement " + placement.GetName() + "with message: " + message);
    }

    public void HandleVideoComplete (TJPlacement placement)
    {
        Debug.Log ("MyAdLog  HandleVideoComplete for placement " + placement.GetName ());
    }


}
