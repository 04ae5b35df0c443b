/*
 * Rotates house-ad pictures through a fixed number of list slots built from one template sprite
 * and one template texture. Start clones the templates into houseAdListCount slots stacked
 * downward, each with a default sprite and a hidden texture in front of it. Every
 * HOUSE_AD_LOOP_FRAME_GAP frames, Update asks HouseAdManager for a distinct texture for each slot.
 * A coroutine per slot fades the old picture out and the new one in, then records the ad index it
 * shows. A click on a slot's item sends that index back to NotifyAdClicked, which reports it to
 * analytics and opens the store page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HouseAdItem  {
	public HouseAdItem()
	{

	}
	//原始坚果配置表上的各个设置
	public string GameName{ get; set; }
	public string PicUrl{ get; set;}
	public string IconUrl{ get; set;}
	public int PicVersion{ get; set;}
	public string GooglePackage{ get; set;}
	public string iTunesId{ get; set;}
}
public class HouseAdList : MonoBehaviour {

	public string[] houseAdDefaultSpriteName;
	/// <summary>
	/// Must not be larger than the length of houseAdDefaultSpriteName, because Start reads one name
	/// per slot.
	/// </summary>
	public int houseAdListCount = 2 ;
	public UISprite firstListItemSprite;
	public UITexture firstListItemTexture;
	/// <summary>
	/// Counted in frames, so the time between updates follows the frame rate; at 60 fps, 480 frames
	/// is 8 seconds.
	/// </summary>
	public const int HOUSE_AD_LOOP_FRAME_GAP = 480;//一个loop的时间间隔
	public const float HOUSE_AD_TWEEN_TIME = 0.3f;

	public int HOUSE_AD_LIST_ITEM_WIDTH = 400;
	public int HOUSE_AD_LIST_ITEM_HEIGHT = 200;
	public int HOUSE_AD_LIST_ITEM_YGAP = 20;

	private int _frameIndex = 0;
	private int[] adIndex;
	private UISprite[] adSprites;

	private UITexture[] adTextures;

	private HouseAdListItem[] adItemScript;

	private bool _loopStartFlag;

	public void NotifyAdClicked (int clickedAdIndex) {
		// The index comes from the item and is -1 while its slot is changing. Only the Android
		// package is used in the URL below.
		string packageId = HouseAdManager.GetInstance ().GetHouseAdAndroidPackageId (clickedAdIndex);
		string iTunesId = HouseAdManager.GetInstance ().GetHouseAdiTunesId (clickedAdIndex);


		//点击这个按钮之后打点发送到firebase
		FireBaseManager.GetInstance().AnalyticsClickHouseAd(HouseAdManager.GetInstance ().GetHouseAdGameName(clickedAdIndex));


		string url = "market://details?id=" + packageId;
		Application.OpenURL(url);
	}


	void Start () {
		_instance = this;
		// A value of -1 marks a slot that has no house ad yet.
		adIndex = new int[houseAdListCount];
		this.adSprites = new UISprite[houseAdListCount];
		this.adTextures = new UITexture[houseAdListCount];
		this.adItemScript = new HouseAdListItem[houseAdListCount];


		for (int i=0; i<this.houseAdListCount; i++) {
			adIndex[i] = -1;
		}

		this.adSprites [0] = firstListItemSprite;
		this.adTextures [0] = firstListItemTexture;

		GameObject newScrollListItemSprite, newScrollListItemTexture;
		// Slot 0 uses the template objects themselves. Each clone goes under the template's parent
		// so that all slots share one layout.
		for (int i=1; i<this.houseAdListCount; i++) {
			newScrollListItemSprite = Instantiate(this.firstListItemSprite.gameObject) as GameObject;
			newScrollListItemSprite.transform.parent = this.firstListItemSprite.transform.parent;
			this.adSprites[i] = newScrollListItemSprite.GetComponent(typeof(UISprite)) as UISprite;


			newScrollListItemTexture = Instantiate(this.firstListItemTexture.gameObject) as GameObject;
			newScrollListItemTexture.transform.parent = this.firstListItemTexture.transform.parent;
			this.adTextures[i] = newScrollListItemTexture.GetComponent(typeof(UITexture)) as UITexture;
		}


		//设置缩略图的样式与位置：
		for (int i=0; i<this.houseAdListCount; i++) {
			this.adSprites[i].transform.localScale = new Vector3(HOUSE_AD_LIST_ITEM_WIDTH, HOUSE_AD_LIST_ITEM_HEIGHT, 1);
			// y is -i × (height + gap). With 200 and 20, slot 1 sits at -220. The texture's z of
			// -1 places it in front of the sprite.
			this.adSprites[i].transform.localPosition = new Vector3(0, - i * (HOUSE_AD_LIST_ITEM_HEIGHT + HOUSE_AD_LIST_ITEM_YGAP), 0);
			this.adSprites[i].spriteName = this.houseAdDefaultSpriteName[i];


			this.adTextures[i].transform.localScale = new Vector3(HOUSE_AD_LIST_ITEM_WIDTH, HOUSE_AD_LIST_ITEM_HEIGHT, 1);
			this.adTextures[i].transform.localPosition = new Vector3(0,  - i * (HOUSE_AD_LIST_ITEM_HEIGHT + HOUSE_AD_LIST_ITEM_YGAP), -1);
			// The textures start hidden, so the default sprites show until the first picture
			// arrives.
			this.adTextures[i].gameObject.SetActive(false);
		}


		for (int i=0; i<this.houseAdListCount; i++) {
			// HouseAdListItem sits on the texture objects, and each clone carries its own copy.
			this.adItemScript[i] = this.adTextures[i].GetComponent(typeof(HouseAdListItem)) as HouseAdListItem;
		}
	}

	private static HouseAdList _instance;

	public static HouseAdList GetInstance() {
		return _instance;
	}

	// Update is called once per frame
	void Update () {
		// Frame 0 passes this test, so the first update runs on the first frame.
		if (_frameIndex % HOUSE_AD_LOOP_FRAME_GAP == 0) {
			print("Loop   update house ads");

			this.UpdateHouseAd();
		}
		_frameIndex++;
	}

	public void UpdateHouseAd() {
		int houseAdPicNumber = HouseAdManager.GetInstance ().GetHouseAdPicNumber ();
		// Needs at least one picture per slot; with fewer, nothing changes and the default sprites
		// stay.
		if (houseAdPicNumber >= this.houseAdListCount) {
			for (int i=0; i<this.houseAdListCount; i++) {
				// All slots are cleared first; each pick is then kept in its slot at once, so the
				// picks for the next slots exclude it.
				this.adIndex[i] = -1;
				this.adItemScript[i].AdIndex = -1;
			}
			
			
			for (int i=0; i<this.houseAdListCount; i++) {
				int newAdIndex;
				// Passing adIndex excludes the indices already picked. A null texture leaves the
				// slot at -1 and starts no coroutine.
				Texture2D newTex = HouseAdManager.GetInstance().GetHouseAdTextureExcept(this.adIndex, out newAdIndex);
				if (newTex != null) {
					this.adIndex[i] = newAdIndex;
					print ("Loop a new house adIndex=" + newAdIndex + ", tex.width=" + newTex.width + ",tex.height=" + newTex.height);
					StartCoroutine(this.ChangeAdPicCo(newAdIndex, newTex, i));
				}
			}
		}
	}

	IEnumerator ChangeAdPicCo(int newIndex, Texture2D newTex, int arrayIndex) {
		// The first change fades the default sprite out. Because its alpha is then set to 0, every
		// later change fades the previous texture instead.
		if (this.adSprites [arrayIndex].alpha > 0) {
			iTween.FadeTo(this.adSprites[arrayIndex].gameObject, iTween.Hash("alpha", 0, "time", HOUSE_AD_TWEEN_TIME, "easetype", iTween.EaseType.linear));

		} else {
			iTween.FadeTo(this.adTextures[arrayIndex].gameObject, iTween.Hash("alpha", 0, "time", HOUSE_AD_TWEEN_TIME, "easetype", iTween.EaseType.linear, "onComplete", "AdFadeOutComplete", "onCompleteTarget", gameObject));

		}

		// Waits 0.35 s, a little longer than the 0.3 s fade, before swapping the texture.
		yield return new WaitForSeconds (HOUSE_AD_TWEEN_TIME+0.05f);
		// The slot's item takes its new index after the fade wait, and holds -1 until then.
		this.adIndex[arrayIndex] = newIndex;
		this.adItemScript [arrayIndex].AdIndex = newIndex;
		this.adSprites [arrayIndex].alpha = 0;

		this.adTextures [arrayIndex].mainTexture = newTex;
		this.adTextures [arrayIndex].alpha = 0;
		this.adTextures [arrayIndex].gameObject.SetActive (true);
		
		iTween.FadeTo(this.adTextures[arrayIndex].gameObject, iTween.Hash("alpha", 1, "time", HOUSE_AD_TWEEN_TIME, "easetype", iTween.EaseType.linear, "onComplete", "AdFadeOutComplete", "onCompleteTarget", gameObject));

	}
}
