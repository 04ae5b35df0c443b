/*
 * Picks, loads and shows banner, interstitial and rewarded-video ads across several ad SDKs,
 * behind a saved switch that turns ads off. Start reads the saved records for the Facebook flag,
 * the interstitial config and the disabled flag, sets up the interstitial SDKs, preloads a
 * rewarded video, requests a banner and then starts a coroutine that fetches an interstitial
 * config from a server and saves it. ShowInterstitialAD walks the networks in a round-robin that
 * starts at interstitialNextType, shows the first one with a cached ad, and then requests new ads
 * for the networks that may now be empty. GetNextInterstitialType lets a single-network config pin
 * that rotation to one network. Start must run before GetInstance or RequestAdmobRewardVideo are
 * used, because it sets the static instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;


public class AdBannerManager : MonoBehaviour
{
	private const string MY_AD_LOG = "MyAdLog ";

	/// <summary>
	/// Set only in Start from the saved record; when it is true, Start requests the Facebook banner
	/// instead of the AdMob one.
	/// </summary>
	private bool facebookAdsAllowedFlag; //确保只在系统判定游戏是禁用広広告国家的情况下才可以显示Facebook的广告

	private const string FACEBOOK_ADS_ALLOWED_RECORD = "FacebookAdsAllowedRecord";//系统判定游戏是禁用広広告国家情况下会存储此项为1

	private const string INTERSTITIAL_CONFIG_RECORD = "InterstitialConfigRecordname";//存储插页广告的配置

	/// <summary>
	/// These config codes 0 to 5 match the server strings "0" to "5" in CheckCountry. They differ
	/// from the INTERSTITIAL_TYPE_* rotation numbers (AdMob is 2 here but 3 there), and
	/// GetNextInterstitialType maps one set to the other.
	/// </summary>
	private const int INTERSTITIAL_ALL = 0; //轮换所有SDK之内的广告

	private const int INTERSTITIAL_APPLOVIN = 1; //applovin的广告
	private const int INTERSTITIAL_ADMOB = 2; //admob的广告
	private const int INTERSTITIAL_UNITYADS = 3;//unity ads的广告
	private const int INTERSTITIAL_NONE = 4; //不显示广告
	private const int INTERSTITIAL_ADCOLONY = 5;//Adcolony的广告


	/// <summary>
	/// When no record is saved it is UNITYADS (3). CheckCountry can overwrite it during the same
	/// session, and later GetNextInterstitialType calls then follow the new value.
	/// </summary>
	private int interstitialConfig;  //插页广告的配置，从服务器获取
	private bool isFacebookInterstitialLoaded;

	//unity ads的运行参数
	private const string gameId = "YOUR_UNITY_ADS_GAME_ID";
	private const bool enableTestMode = false;


	//启动与广告有关的设定
	private void Start ()
	{
		_instance = this;
		// Any stored value other than 1 leaves the flag false, including a missing key, which
		// reads as 0.
		int facebookAdsAllowed = PlayerPrefs.GetInt (FACEBOOK_ADS_ALLOWED_RECORD, 0);
		if (facebookAdsAllowed == 1) {
			facebookAdsAllowedFlag = true;
		} else {
			facebookAdsAllowedFlag = false;
		}

		interstitialConfig = PlayerPrefs.GetInt(INTERSTITIAL_CONFIG_RECORD, INTERSTITIAL_UNITYADS); //默认为unity ads

		// A missing key reads as 0, which means ads are enabled. The static checks read
		// PlayerPrefs again rather than this field.
		adDisabled = PlayerPrefs.GetInt (RECORD_NAME);

		// InterstitialADInit creates the AdMob interstitial only when ads are enabled. If they are
		// disabled here, EnableAd runs it later.
		this.InterstitialADInit ();//关于所有插页广告的设置
	
		this.RequestAdmobRewardVideo ();

		if (WillDisplayAD()) {
			if (facebookAdsAllowedFlag == true) {
				//在已经存储判定记录的情况下，直接请求Facebook的广告
				this.RequestFacebookBanner ();
			} else {
				this.RequestAdmobBanner ();
			}
		}
		// Started by name, so it runs after Start returns. Its result only changes
		// interstitialConfig and its saved record.
		StartCoroutine ("CheckCountry");

	}

	//检查当前的IP所处地域，并从服务器获取插页广告的配置
	IEnumerator CheckCountry ()
	{
		// For the first response, the text after the first "<br>" is taken, with +4 skipping the
		// tag itself. For example, "ab<br>cd" gives "cd", and text with no tag is kept whole.
		UnityWebRequest wwwData = UnityWebRequest.Get ("http://api.wipmania.com/");
		yield return wwwData.Send ();
		if (!wwwData.isNetworkError) {
			string responseText = wwwData.downloadHandler.text;
			int brIndex = responseText.IndexOf ("<br>");
			string countryInfo = brIndex >= 0 ? responseText.Substring (brIndex + 4) : responseText;
		}
		wwwData.Dispose ();

		string interstitialConfigURL = "https://ads-config.example/AdsConfig/InterstitialConfig.php?game=JewelSuper&platform=Google";
		UnityWebRequest wwwDataInterstitial = UnityWebRequest.Get (interstitialConfigURL);
		yield return wwwDataInterstitial.Send ();
		if (!wwwDataInterstitial.isNetworkError) {
			// Trim lets a reply such as "2\n" match "2", which selects ADMOB and saves it. Any
			// other text, or a network error, leaves the config and its record as they were.
			string configInfo = wwwDataInterstitial.downloadHandler.text.Trim();
			if (configInfo.Equals("1")) {
				interstitialConfig = INTERSTITIAL_APPLOVIN;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			} else if (configInfo.Equals("2")) {
				interstitialConfig = INTERSTITIAL_ADMOB;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			} else if (configInfo.Equals("3")) {
				interstitialConfig = INTERSTITIAL_UNITYADS;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			} else if (configInfo.Equals("4")) {
				interstitialConfig = INTERSTITIAL_NONE;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			} else if (configInfo.Equals("5")) {
				interstitialConfig = INTERSTITIAL_ADCOLONY;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			} else if (configInfo.Equals("0")) {
				interstitialConfig = INTERSTITIAL_ALL;
				PlayerPrefs.SetInt (INTERSTITIAL_CONFIG_RECORD, interstitialConfig);
				PlayerPrefs.Save ();
			}
		}
		wwwDataInterstitial.Dispose ();
	}


	//广告Disabled操作，目前主要应用于l禁用使用時间与刚开始游戏的时候，这两个时间段都不插入插页广告
	private const string RECORD_NAME = "AdDisabled";
	private int adDisabled;
	private bool requesting;

	/// <summary>
	/// Returns true unless the record is exactly 1. It is static, so it works before any instance
	/// has started.
	/// </summary>
	public static bool WillDisplayAD() {//根据是否禁用广告来判断是否需要显示广告
		int disabled = PlayerPrefs.GetInt(RECORD_NAME);
		if (disabled == 1) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Set in Start, so it is null until a manager has started, and the last one to start replaces
	/// any earlier one.
	/// </summary>
	private static AdBannerManager _instance;

	public static AdBannerManager GetInstance() {
		return _instance;
	}

	//判断是否广告是Disabled状态的方法
	public static bool IsAdDisabled() {
		int disableNum = PlayerPrefs.GetInt (RECORD_NAME);
		if (disableNum == 1) {
			return true;
		}
		return false;
	}

	//禁用广告，主要用于用户刚开始设置游戏、恢复出厂设置的时候
	public void DisableAd() {
		// Saves 1 right away so the static checks see it at once. The banner is only hidden, not
		// destroyed, so EnableAd can show it again.
		adDisabled = 1;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
		//隐藏广告
		if (bannerView != null) {
			bannerView.Hide();
		}
	}
	//启用广告，覆盖上面的禁用
	public void EnableAd() {
		// Saves 0 and shows an existing banner. If no banner was ever requested, none is created
		// here.
		adDisabled = 0;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
		// Ads disabled at launch skipped the interstitial setup, so it is done now.
		if (interstitial == null) {
			this.InterstitialADInit ();
		}
		//显示广告
		if (bannerView != null) {
			bannerView.Show();
		}
	}



	//------------admob Banner 代码部分------------------------------




	// Get the singleton BannerView object.
	private BannerView bannerView;
	private InterstitialAd interstitial;

	//Facebook的正式ID
	private string facebookBannerId = "YOUR_FACEBOOK_BANNER_ID";
	private string facebookInterstitialId = "YOUR_FACEBOOK_INTERSTITIAL_ID";

	//Admob的正式ID
	private string admobBannerId = "YOUR_ADMOB_BANNER_ID";
	private string admobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

	private string admobRewardId = "YOUR_ADMOB_REWARD_ID";



	//-------Admob Banner 代码部分结束-----------------

	//缩略图显示的高度
	public const int DEFINE_BANNER_HEIGHT = 85;


	//创建Admob banner
	private void RequestAdmobBanner() {
		// Makes the AdMob banner request happen once per component, because the flag is set just
		// below and nothing shown resets it.
		if (_admobRequestFlag) {
			return;
		}
		_admobRequestFlag = true;
		print("MyAdLog   RequestAdmobBanner enter---");
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
		//显示原始的Banner
		bannerView = new BannerView(admobBannerId, AdSize.SmartBanner, AdPosition.Bottom);
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.OnAdOpening += this.HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += this.HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;


		// The banner is shown in HandleAdLoaded, and only if ads are still enabled when the load
		// finishes.
		bannerView.LoadAd(createAdRequest());

	}


	//创建ApplovinMax 插页广告
	private void RequestApplovinInterstitial() {
		//Applovin的插页广告
		AppLovin.PreloadInterstitial ();
	}
	//创建Admob 插页广告
	private void RequestInterstitial() {
		print ("MyAdLog   RequestInterstitial  enter");
		// Initialize an InterstitialAd.
		if (interstitial != null) {
			interstitial.Destroy ();
			interstitial = null;
		}
		// The old object is destroyed before it is replaced, so a single AdMob interstitial with
		// its handlers exists at a time.
		interstitial = new InterstitialAd (admobInterstitialId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		interstitial.LoadAd (createAdRequest ());
	}

	public void RequestAdmobRewardVideo() {
		print ("MyAdLog   RequestAdmobRewardVideo enter---");
		AdRequest request = new AdRequest.Builder().Build();
		// Reads the ID through GetInstance rather than this, so it needs Start to have set
		// _instance first.
		RewardBasedVideoAd.Instance.LoadAd(request, AdBannerManager.GetInstance().admobRewardId);
	}

	//创建广告请求
	private AdRequest createAdRequest() {
		// Builds a new request for each banner and interstitial load, using fixed targeting
		// values. The rewarded video uses a plain builder instead.
		return new AdRequest.Builder()
			.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new System.DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}

	//实际显示插页广告的
	private void ShowInterstitial() {
		// Shows only the AdMob interstitial, and only when it has loaded; otherwise it just logs.
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		} else {
			print("Interstitial is not ready yet.");
		}
	}

	#region Banner callback handlers


	//以下为显示Banner的Admob的回调
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print("MyAdLog Admob banner HandleAdLoaded event received.");
		// Ads may have been disabled between the request and the load, and in that case the banner
		// stays hidden.
		if (!IsAdDisabled ()) {
			bannerView.Show ();
		}
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("MyAdLog Admob banner HandleFailedToReceiveAd event received with message: "
		      + args.Message);
	}

	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print("MyAdLog Admob banner HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, System.EventArgs args)
	{
		print("MyAdLog Admob banner HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print("MyAdLog Admob banner HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print("MyAdLog Admob banner HandleAdLeftApplication event received");
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("MyAdLog   HandleInterstitialLoaded event received.");
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("MyAdLog   HandleInterstitialFailedToLoad event received with message: " + args.Message);
		print("HandleInterstitialFailedToLoad event received with message: "
		      + args.Message);
	}

	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosed event received");
		// Requests a new AdMob interstitial after each one closes, so the AdMob slot is filled
		// again.
		RequestInterstitial();
	}

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion











	//--------------------真特喵的插页代码Start--------------------------
	private const int INTERSTITIAL_TIME_GAP = 0;//r插页广告的前后时间隔
	/// <summary>
	/// The rotation runs through types 1 to 4. NONE (0) and MAX (5) are sentinels, and reaching 5
	/// wraps back to 1.
	/// </summary>
	private const int INTERSTITIAL_LEVEL_START = -1;
	private TapjoyUnity.TJPlacement tapjoyInterstitialPlacement;

	private const int INTERSTITIAL_TYPE_NONE = 0;
	private const int INTERSTITIAL_TYPE_APPLOVIN = 1;
	private const int INTERSTITIAL_TYPE_ADCOLONY = 2;
	private const int INTERSTITIAL_TYPE_ADMOB = 3;
	private const int INTERSTITIAL_TYPE_UNITYADS = 4;
	private const int INTERSTITIAL_TYPE_MAX = 5;

	//adcolony的运行参数
	private string adcolonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

	//adcolony的ad实例
	private AdColony.InterstitialAd _adAdcolony;

	private bool _admobRequestFlag;

	//初始化所有插页广告相关的方法
	private void InterstitialADInit() {
		// All SDK setup is skipped while ads are disabled, but Unity Ads below is set up either
		// way.
		if (!IsAdDisabled ()) {

			print("MyAdLog   @@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call CBBinding init");
			AppLovin.InitializeSdk();
			//Adcolony的各种初始化，以及服务器请求
			ConfigureAdcolonyAds ();
			RegisterAdcolonyForAdsCallbacks();
			RequestAdcolonyInterstitial ();

			//applovin的广告预加载封装在这个方法中
			this.RequestApplovinInterstitial ();

			//Admob的广告预加载的代码放在这个方法中
			this.RequestInterstitial();

		}
		//unity ads的初始化
		if (Advertisement.isSupported) {
			Advertisement.Initialize (gameId, enableTestMode);
		}


		// Starts the rotation at AdMob unless the config pins a network. For example, the default
		// config 3 starts it at UNITYADS (4).
		interstitialNextType = GetNextInterstitialType(INTERSTITIAL_TYPE_ADMOB);

	}







	//adcolony 申请广告zoneId的设置
	private void  ConfigureAdcolonyAds()
	{
		AdColony.AppOptions options = new AdColony.AppOptions();
		options.UserId = "foo";
		options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

		string[] zoneIds = { adcolonyZoneId, "YOUR_ADCOLONY_ZONE_ID_2" };
		// Registers both zone IDs. Only the first is requested by RequestAdcolonyInterstitial.
		AdColony.Ads.Configure("YOUR_ADCOLONY_APP_ID", options, zoneIds);
	}

	//adcolony广告回调结果
	private void RegisterAdcolonyForAdsCallbacks()
	{
		// Listen for AdColony ad presentation events (play, close, expiring). 

		AdColony.Ads.OnRequestInterstitial += (ad) => {
			// A non-null _adAdcolony is how ShowInterstitialAD knows AdColony has an ad ready.
			_adAdcolony = ad;
			print (MY_AD_LOG + "adcolony ad ready");
		};

		AdColony.Ads.OnClosed += (ad) => {
			// Clears the shown ad and requests a new one for the same zone, so the slot fills
			// again.
			_adAdcolony = null;
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
			print (MY_AD_LOG + "adcolony ad dismissed");
		};

		AdColony.Ads.OnExpiring += (ad) => {
		};
	}

	private void RequestAdcolonyInterstitial() {
		AdColony.Ads.RequestInterstitialAd(adcolonyZoneId, null);
	}



	//时间控制相关
	private System.DateTime lastInterstitialTime = new System.DateTime(2000, 1, 1);

	//判断是否满足时间间隔的方法
	public bool IsTimeControlAllowed() {
		// Returns false only when the current time is earlier than the last show, for example
		// after the clock is set back. Otherwise it returns true, so no minimum gap is enforced
		// here.
		double intervalSeconds = System.DateTime.Now.Subtract (lastInterstitialTime).TotalSeconds;
		if (intervalSeconds < 0) {
			return false;
		}
		return true;
	}

	//更新时间记录
	public void UpdateTimeControl() {
		// ShowInterstitialAD calls this after AppLovin, AdMob and Unity Ads shows, but not after
		// AdColony.
		lastInterstitialTime = System.DateTime.Now;
	}


	public void ShowInterstitialAD () {
		// Config NONE stops every interstitial before any other check runs.
		if (interstitialConfig == INTERSTITIAL_NONE) {
			return;	
		}
		if (!IsTimeControlAllowed ()) {
			return;
		}
		if (!IsAdDisabled ()) {

			print("MyAdLog MMMMMMMMMMM  Applovin cache = " + AppLovin.HasPreloadedInterstitial());
			// Needs interstitial to have been created by InterstitialADInit or by EnableAd.
			print ("MyAdLog MMMMMMMMMMM  Admob cache = " + interstitial.IsLoaded());
			print ("MyAdLog   MMMMMMMMMMM  Adcolony cache =" + !(_adAdcolony == null));
			if (Advertisement.isSupported) {
				print ("MyAdLog MMMMMMMMMMM  Unity ads cache = " + Advertisement.IsReady ());
			}



			//根据次数进行显示
			int tryType = this.interstitialNextType;
			int displayedAd = 0;//没有显示任何插页广告之前，值为0
			// Tries up to four types (MAX - 1), and setting i = 100 ends the loop after a show.
			// For example, tryType 4 (Unity Ads) not ready moves to 5, which wraps to 1; if
			// AppLovin is cached it is shown. A tryType of 0 matches no case and only moves to 1,
			// so just three networks get tried.
			for (int i = 0; i < INTERSTITIAL_TYPE_MAX - 1; i++) {//轮换一轮，以确保有插页广告可显示
				switch (tryType) {
				// After a show the next type is set in a fixed order: AppLovin to AdMob, AdMob to
				// Unity Ads, Unity Ads to AdColony, and AdColony to AdMob. All of these pass
				// through GetNextInterstitialType except AdColony.
				case INTERSTITIAL_TYPE_APPLOVIN:
					if (AppLovin.HasPreloadedInterstitial ()) {
						print ("MyAdLog   ShowInterstitialAD  enter  Displayed Applovin ==== ");
						i = 100;
						interstitialNextType = this.GetNextInterstitialType (INTERSTITIAL_TYPE_ADMOB);
						AppLovin.ShowInterstitial ();
						displayedAd = INTERSTITIAL_TYPE_APPLOVIN;
						this.UpdateTimeControl ();
					}
					break;
				case INTERSTITIAL_TYPE_ADCOLONY:
					if (_adAdcolony != null) {
						print ("MyAdLog   ShowInterstitialAD  enter  Displayed Adcolony ==== ");
						i = 100;
						// Set directly, so a config that pins one network does not apply after an
						// AdColony show.
						interstitialNextType = INTERSTITIAL_TYPE_ADMOB;//下次请求应该展示Admob了
						AdColony.Ads.ShowAd(_adAdcolony);
						displayedAd = INTERSTITIAL_TYPE_ADCOLONY;
					}
					break;
				case INTERSTITIAL_TYPE_ADMOB:
					if (interstitial.IsLoaded ()) {
						print ("MyAdLog   ShowInterstitialAD  enter  Displayed AdMob ==== ");
						i = 100;
						interstitialNextType = this.GetNextInterstitialType (INTERSTITIAL_TYPE_UNITYADS);
						interstitial.Show ();
						displayedAd = INTERSTITIAL_TYPE_ADMOB;
						this.UpdateTimeControl ();
					}
					break;
				case INTERSTITIAL_TYPE_UNITYADS:
					if (Advertisement.IsReady ()) {
						print ("MyAdLog   ShowInterstitialAD  enter  Displayed unity ads ==== ");
						i = 100;
						interstitialNextType = this.GetNextInterstitialType (INTERSTITIAL_TYPE_ADCOLONY);
						Advertisement.Show ();
						displayedAd = INTERSTITIAL_TYPE_UNITYADS;
						this.UpdateTimeControl ();
					}
					break;
				}
				tryType++;
				if (tryType >= INTERSTITIAL_TYPE_MAX) {
					tryType = INTERSTITIAL_TYPE_APPLOVIN;
				}
			}//end of for (int i=0;i<INTERSTITIAL_TYPE_MAX-1;i++) //轮换一轮，以确保有插页广告可显示


			// Requests new ads from the networks that may be empty after this call. A displayedAd
			// of 0 means nothing was shown, so AdMob and AppLovin are requested again. Unity Ads
			// is never requested here.
			switch (displayedAd) {
			case INTERSTITIAL_TYPE_NONE://没有显示任何插页广告
				//重新开始缓存各种插页广告，防止下一次无插页广告播放
				print("MyAdLog   _+_+_+_+_+_+_+_+  start cache all ADS");
				this.RequestInterstitial();//申请Admob广告
				this.RequestApplovinInterstitial ();
				if (_adAdcolony == null) {
					this.RequestAdcolonyInterstitial ();//低价广告没有播放，需要重新缓存
				}
				break;
			case INTERSTITIAL_TYPE_APPLOVIN:
				print("MyAdLog   MMMMMMMMMMM  start cache CB and unity and Admob");
				//重新开始缓存各种插页广告，防止下一次无插页广告播放，unity的广告不需要
				if (!AppLovin.HasPreloadedInterstitial()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache CB");
					this.RequestApplovinInterstitial ();
				}
				if (!interstitial.IsLoaded()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache Admob");
					this.RequestInterstitial();
				}
				if (_adAdcolony == null) {
					this.RequestAdcolonyInterstitial ();//低价广告没有播放，需要重新缓存
				}
				break;
			case INTERSTITIAL_TYPE_ADCOLONY:
				print("MyAdLog MMMMMMMMMMM  start cache CB and Admob");
				//重新开始缓存各种插页广告，防止下一次无插页广告播放
				if (!AppLovin.HasPreloadedInterstitial()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache CB");
					this.RequestApplovinInterstitial ();
				}
				if (!interstitial.IsLoaded()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache ADmob");
					this.RequestInterstitial();
				}
				break ;
			case INTERSTITIAL_TYPE_ADMOB:
				print("MyAdLog MMMMMMMMMMM  start cache CB and Upsight");
				//重新开始缓存各种插页广告，防止下一次无插页广告播放
				if (!AppLovin.HasPreloadedInterstitial()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache CB");
					this.RequestApplovinInterstitial ();
				}
				if (_adAdcolony == null) {
					this.RequestAdcolonyInterstitial ();//低价广告没有播放，需要重新缓存
				}
				break ;
			case INTERSTITIAL_TYPE_UNITYADS:
				//重新开始缓存各种插页广告，防止下一次无插页广告播放
				if (!AppLovin.HasPreloadedInterstitial()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache CB");
					this.RequestApplovinInterstitial ();
				}
				if (!interstitial.IsLoaded()) {
					print ("MyAdLog _+_+_+_+_+_+_+_+  start cache Admob");
					this.RequestInterstitial();
				}
				if (_adAdcolony == null) {
					this.RequestAdcolonyInterstitial ();//低价广告没有播放，需要重新缓存
				}
				break;
			}

		}//end of if (!CBBinding.IsAdDisabled()) {
	}



	/// <summary>
	/// Stays UNITYADS until InterstitialADInit sets it again.
	/// </summary>
	private int interstitialNextType = INTERSTITIAL_TYPE_UNITYADS;

	/// <summary>
	/// Single-network configs override the rotation; config 0 or an unknown value keeps the
	/// suggested next type.
	/// </summary>
	private int GetNextInterstitialType (int suggestedType) {
		// For example, config 2 always gives TYPE_ADMOB (3), whatever is suggested, while config 0
		// with a suggestion of 4 returns 4.
		if (interstitialConfig == INTERSTITIAL_APPLOVIN) {
			return INTERSTITIAL_TYPE_APPLOVIN;
		}
		if (interstitialConfig == INTERSTITIAL_ADMOB) {
			return INTERSTITIAL_TYPE_ADMOB;
		}
		if (interstitialConfig == INTERSTITIAL_UNITYADS) {
			return INTERSTITIAL_TYPE_UNITYADS;
		}
		if (interstitialConfig == INTERSTITIAL_ADCOLONY) {
			return INTERSTITIAL_TYPE_ADCOLONY;
		}
		if (interstitialConfig == INTERSTITIAL_NONE) {
			return INTERSTITIAL_TYPE_NONE;
		}
		return suggestedType;
	}



	//------------以下为Facebook Banner代码------------------
	private int testY = 620;
	private int _facebookBannerHeight = 50;

	private void RequestFacebookBanner() {
		print("MyAdLog   RequestFacebookBanner enter---");
	}

}
