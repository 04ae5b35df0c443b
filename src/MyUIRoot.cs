/*
 * Fits the UI camera and the GameEngine object to the screen. Start caches the UIRoot, its child
 * camera and the engine's Anchor, then calls ResetGameEnginePos. That sets the root height to the
 * screen height, picks the camera size, and scales and places the engine, at a different height
 * when an ad banner will show.
 */
using UnityEngine;

public class MyUIRoot : MonoBehaviour 
{
	private static MyUIRoot _instance;
	private UIRoot _uiRoot;
	private Camera _uiCamera;
	public const float GAME_ENGINE_Y_OFFSET =-780f;
	private UIPanel _fixViewPanel;//Fix the view position
	private GameObject gameEngine;
	private GameObject gameAnchor;
	public const float GAME_PANEL_SCALE =0.96f;
	private float pixelDist;
	public float PixelDist
	{
		get{return pixelDist;}
	}

	public static MyUIRoot GetInstance()
	{
		return _instance;
	}

	public int GetMagicHeight()
	{
		// Integer math: on 1080x2340, 2340*640/1080 is 1386, minus 960 is 426, minus 20 is 406,
		// which gives 203 without a banner. A negative result is floored at 0 before halving.
		int magicHeight = Screen.height*640/Screen.width-960;
		if(AdBannerManager.WillDisplayAD())
		{
			magicHeight -= AdBannerManager.DEFINE_BANNER_HEIGHT;
		}
		magicHeight -= 20;
		if(magicHeight<=0)magicHeight = 0;
		return magicHeight/2;
	}

	// Use this for initialization
	void Start () 
	{
		_instance = this;

		_uiRoot = GetComponent(typeof(UIRoot)) as UIRoot;
		_uiCamera = transform.Find("Camera").GetComponent(typeof(Camera)) as Camera;

		// Taken before SetAutoScreenParams replaces manualHeight, so it uses the root's initial
		// height.
		pixelDist = 2.0f/_uiRoot.manualHeight;

		gameEngine = GameObject.Find("GameEngine").gameObject;
		gameAnchor = gameEngine.transform.Find("Anchor").gameObject;
		ResetGameEnginePos();
	}

	/// <summary>
	/// Needs the references cached in Start; each call rereads the current screen size and banner
	/// state.
	/// </summary>
	public void ResetGameEnginePos()
	{
		SetAutoScreenParams();
		gameAnchor.transform.localScale = new Vector3(GAME_PANEL_SCALE,GAME_PANEL_SCALE,1.0f);
		gameAnchor.transform.localPosition = new Vector3(12.800007f,14.400007f,0.0f);
	}

	public void DisplayTestText()
	{
		Debug.Log("screen.height="+Screen.height+",uiroot height="+_uiRoot.manualHeight+", camera size="+_uiCamera.orthographicSize);
	}

	private void SetAutoScreenParams()
	{
		_uiRoot.manualHeight = Screen.height;
		float sizeX = 640.0f/Screen.width;
		float sizeY = 960.0f/Screen.height;

		// The larger ratio is used: on 1080x1920, 640/1080≈0.593 beats 960/1920=0.5.
		if(sizeX>sizeY)
		{
			_uiCamera.orthographicSize = sizeX;
		}
		else
		{
			_uiCamera.orthographicSize = sizeY;
		}
		// A uniform scale of 2/manualHeight, now based on the screen height.
		gameEngine.transform.localScale = new Vector3(2.0f/_uiRoot.manualHeight,2.0f/_uiRoot.manualHeight,2.0f/_uiRoot.manualHeight);

		if(AdBannerManager.WillDisplayAD())
		{
			// With a banner the engine sits at -695 pixels instead of -780, divided by the root
			// height like the -640 x offset.
			gameEngine.transform.localPosition = new Vector3(-640.0f/_uiRoot.manualHeight,-695.0f/_uiRoot.manualHeight,gameEngine.transform.localPosition.z);
		}
		else
		{
			gameEngine.transform.localPosition = new Vector3(-640.0f/_uiRoot.manualHeight,(GAME_ENGINE_Y_OFFSET)/_uiRoot.manualHeight,gameEngine.transform.localPosition.z);
		}
	}

	public float UICameraSize()
	{
		return _uiCamera.orthographicSize;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
