/*
 * Runs a world map of 128 stages in 16 cities of 8, with 8 cities on each of two maps. Start
 * collects each stage marker and city flag into flat arrays indexed by stage. GoStage shows
 * markers up to a stage, sets the completed-city flags and places the player sprite. GoCity,
 * ShowMapWithIndex and MapGoPosY pick the map in view and scroll both panels. GetInstance is null
 * until Start runs.
 */
using UnityEngine;

public class MapPanel : MonoBehaviour 
{
	private static MapPanel _instance;
	/// <summary>
	/// Bound checked by GetStagePosition; the other methods use MAX_STAGE, also 128.
	/// </summary>
	public static int STAGE_NUM = 128;
		
	public const int MAX_STAGE = 128;
	private const int LIST_NUM = 8;
	/// <summary>
	/// Markers by stage minus one: 0-63 come from the first map and 64-127 from the second.
	/// </summary>
	private UISprite[] stageSprites;
	/// <summary>
	/// One flag per city, 16 in all.
	/// </summary>
	private UISprite[] cityFlags;
	
	//-------------------------------------------
	public UISprite playerSprite;
	public int MapNum= 2;//For now we only have two maps
	public const int MAP_WIDTH = 1200;
	private int cityNum =8;
	public const int MAP_CLIP_OFFSET_Y = 120;
	public GameObject mapObj1;
	public GameObject[] stageObjs1;
	public GameObject mapObj2;
	public GameObject[] stageObjs2;
	private UIPanel panel1;
	private UIPanel panel2;
	private int currentMapIndex = 1;
	public GameObject nextButtonObj;
	public GameObject prevButtonObj;
	
	public const int MAP_POS_MIN_Y = -617;
	public const int MAP_POS_MAX_Y = 378;

	/// <summary>
	/// Always 8, the number of stages in one city.
	/// </summary>
	public int CityNumPerStage
	{
		get
		{
			return 8;
		}
	}
	// Use this for initialization
	void Start () 
	{
		_instance = this;
		panel1 = mapObj1.GetComponent(typeof(UIPanel)) as UIPanel;
		panel2 = mapObj2.GetComponent(typeof(UIPanel)) as UIPanel;
		stageSprites = new UISprite[MAX_STAGE];
		cityFlags = new UISprite[MAX_STAGE/CityNumPerStage];

		// Each city object has children d1 to d8, stored at city*8+slot. The third city's d3 (i=2,
		// j=2) lands at index 18, which is stage 19.
		for(int i=0;i<LIST_NUM;i++)
		{
			for(int j=0;j<LIST_NUM;j++)
			{
				stageSprites[i*LIST_NUM+j] = (stageObjs1[i].transform.Find("d"+(j+1).ToString()).GetComponent(typeof(UISprite)) as UISprite);
				stageSprites[i*LIST_NUM+j].color = new Color(1.0f,1.0f,1.0f,1.0f);
				stageSprites[i*LIST_NUM+j].depth = 40;
			}
			cityFlags[i] = (stageObjs1[i].transform.Find("Sprite (mapFlag)").GetComponent(typeof(UISprite)) as UISprite);
		}

		for(int i=0;i<LIST_NUM;i++)
		{
			for(int j=0;j<LIST_NUM;j++)
			{
				// Second-map entries are offset by 64, so stage 70 is index 69, the first city's
				// d6.
				stageSprites[LIST_NUM*LIST_NUM+i*LIST_NUM+j] = (stageObjs2[i].transform.Find("d"+(j+1).ToString()).GetComponent(typeof(UISprite)) as UISprite);
				stageSprites[LIST_NUM*LIST_NUM+i*LIST_NUM+j].color = new Color(1.0f,1.0f,1.0f,1.0f);
				stageSprites[LIST_NUM*LIST_NUM+i*LIST_NUM+j].depth = 40;
			}
			cityFlags[LIST_NUM+i] = (stageObjs2[i].transform.Find("Sprite (mapFlag)").GetComponent(typeof(UISprite)) as UISprite);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public static MapPanel GetInstance()
	{
		return _instance;
	}

	public Vector3 GetStagePosition(int targetStage)
	{
		// Stages outside 1..STAGE_NUM return the zero vector instead of indexing the array.
		if(targetStage < 1 || targetStage > STAGE_NUM)
		{
			Debug.Log("MapPanel   GetStagePosition  000");
			return new Vector3(0.0f,0.0f,0.0f);
		}

		Debug.Log("MapPanel   GetStagePosition  enter");
		Vector3 targetPos = stageSprites[targetStage-1].transform.localPosition;
	
		// x and y add the city object's offset to give a position in the map's space; z is the
		// marker's own.
		return new Vector3(targetPos.x + stageSprites[targetStage-1].transform.parent.localPosition.x,
		                   stageSprites[targetStage-1].transform.localPosition.y + stageSprites[targetStage-1].transform.parent.localPosition.y,
		                   stageSprites[targetStage-1].transform.localPosition.z);
	}
	
	public void GoStage(int targetStage)
	{
		// Out-of-range stages are clamped, so 0 acts as 1 and 200 acts as 128.
		if(targetStage < 1) targetStage = 1;
		if(targetStage > MAX_STAGE) targetStage = MAX_STAGE;

		// The city is (stage-1)/8+1, so stage 8 is in city 1 and stage 9 in city 2.
		GoCity((targetStage-1)/CityNumPerStage+1);

	
		Debug.Log("GoStage  enter  targetStage="+targetStage);
		
		for(int i=1;i<=targetStage;i++)
		{
			stageSprites[i-1].gameObject.SetActive(true);
		}
		
		for(int i=targetStage+1;i<=MAX_STAGE;i++)
		{
			stageSprites[i-1].gameObject.SetActive(false);
		}

		for(int i=1;i<=MAX_STAGE/CityNumPerStage;i++)
		{
			// A flag shows once all 8 stages of its city are reached: stage 16 shows 2 flags,
			// stage 15 only 1.
			if(targetStage/CityNumPerStage >= i)
			{
				cityFlags[i-1].gameObject.SetActive(true);
			}
			else
			{
				cityFlags[i-1].gameObject.SetActive(false);
			}
		}
		
		if(targetStage > 64)
		{
			// The second-map city index is the overall city minus 8, so stage 65 gives 64/8-8=0.
			playerSprite.transform.parent = stageObjs2[(targetStage-1)/CityNumPerStage-8].transform;
			// The player sprite becomes a child of the stage's city object and sits 20 units above
			// the marker.
			playerSprite.transform.localPosition = new Vector3(stageSprites[targetStage-1].transform.localPosition.x,stageSprites[targetStage-1].transform.localPosition.y+20,stageSprites[targetStage-1].transform.localPosition.z);
		}
		else
		{
			playerSprite.transform.parent = stageObjs1[(targetStage-1)/CityNumPerStage].transform;
			playerSprite.transform.localPosition = new Vector3(stageSprites[targetStage-1].transform.localPosition.x,stageSprites[targetStage-1].transform.localPosition.y+20,stageSprites[targetStage-1].transform.localPosition.z);
		}
	}

	public void GoCity(int targetCity)
	{
		Debug.Log("GoCity  enter  targetCity="+targetCity);
		if(targetCity < 1)
		{
			targetCity = 1;
		}
		else if(targetCity > 16)
		{
			targetCity = 16;
		}
		
		Debug.Log("MapPanel GoCity  targetCity="+targetCity);
		for(int i=0;i<LIST_NUM;i++)
		{
			stageObjs1[i].SetActive(true);
			stageObjs2[i].SetActive(true);
		}

		// Cities 1-8 are on the first map and 9-16 on the second.
		if(targetCity <= LIST_NUM)
		{
			ShowMapWithIndex(1);
		}
		else
		{
			ShowMapWithIndex(2);
		}

		if(targetCity<=LIST_NUM)
		{
			for(int i=0;i<targetCity;i++)
			{
				stageObjs1[i].SetActive(true);
			}

			// The first panel scrolls to the target city while the second rests at its first city.
			MapGoPosY(1,stageObjs1[targetCity-1].transform.localPosition.y);
			MapGoPosY(2,stageObjs1[0].transform.localPosition.y);
		}
		else
		{
			for(int i=0;i<LIST_NUM;i++)
			{
				stageObjs1[i].SetActive(true);
			}

			for(int i=LIST_NUM;i<targetCity;i++)
			{
				stageObjs2[i-LIST_NUM].SetActive(true);
			}
			MapGoPosY(1,stageObjs1[LIST_NUM-1].transform.localPosition.y);
			// Otherwise the first panel rests at its last city and the second scrolls to the
			// target city, so city 10 uses stageObjs2[1].
			MapGoPosY(2,stageObjs2[targetCity-LIST_NUM-1].transform.localPosition.y);
		}
	}
	
	public void MapGoPosY(int mapIndex,float targetY)
	{
		// The target is lowered by 120 and then clamped, so a city at y 500 gives 380, clamped to
		// 378.
		targetY -= MAP_CLIP_OFFSET_Y;
		if(targetY<MAP_POS_MIN_Y)targetY =MAP_POS_MIN_Y;
		if(targetY>MAP_POS_MAX_Y)targetY =MAP_POS_MAX_Y;

		
		Debug.Log("MapGoPosY  enter  targetY="+targetY);
		if(mapIndex==1)
		{
			if(currentMapIndex == 1)
			{
				// The panel moves to -target and the clip centre to target+120, which keeps the
				// clip centre at 120 in the parent's space while the content scrolls. The result
				// is the same whatever currentMapIndex is.
				panel1.transform.localPosition = new Vector3(panel1.transform.localPosition.x,-targetY,panel1.transform.localPosition.z);
				panel1.clipRange = new Vector4(panel1.clipRange.x,targetY+MAP_CLIP_OFFSET_Y,panel1.clipRange.z,panel1.clipRange.w);
			}
			else
			{
				panel1.transform.localPosition = new Vector3(panel1.transform.localPosition.x,-targetY,panel1.transform.localPosition.z);
				panel1.clipRange = new Vector4(panel1.clipRange.x,targetY+MAP_CLIP_OFFSET_Y,panel1.clipRange.z,panel1.clipRange.w);
			}
		}
		else if(mapIndex==2)
		{
			if(currentMapIndex == 1)
			{
				panel2.transform.localPosition = new Vector3(panel2.transform.localPosition.x,-targetY,panel2.transform.localPosition.z);
				panel2.clipRange = new Vector4(panel2.clipRange.x,targetY+MAP_CLIP_OFFSET_Y,panel2.clipRange.z,panel2.clipRange.w);
			}
			else
			{
				panel2.transform.localPosition = new Vector3(panel2.transform.localPosition.x,-targetY,panel2.transform.localPosition.z);
				panel2.clipRange = new Vector4(panel2.clipRange.x,targetY+MAP_CLIP_OFFSET_Y,panel2.clipRange.z,panel2.clipRange.w);

			}
		}
	}
	
	public void ShowMapWithIndex(int mIndex)
	{
		// Indices outside 1..MapNum are ignored and leave currentMapIndex unchanged.
		if(mIndex <=0 || mIndex>MapNum)return;
		currentMapIndex = mIndex;
		
		switch(currentMapIndex)
		{
		case 1:
			// The map in view is aligned to its clip centre, and the other is pushed 1200 units to
			// the right.
			mapObj1.transform.localPosition = new Vector3(-panel1.clipRange.x,mapObj1.transform.localPosition.y,mapObj1.transform.localPosition.z);
			mapObj2.transform.localPosition = new Vector3(-panel2.clipRange.x+MAP_WIDTH,mapObj2.transform.localPosition.y,mapObj2.transform.localPosition.z);

			nextButtonObj.SetActive(true);
			prevButtonObj.SetActive(false);
			break;
		case 2:
			// Showing map 2 pushes the first map 1200 units to the left instead.
			mapObj1.transform.localPosition = new Vector3(-panel1.clipRange.x-MAP_WIDTH,mapObj1.transform.localPosition.y,mapObj1.transform.localPosition.z);
		mapObj2.transform.localPosition = new Vector3(-panel2.clipRange.x,mapObj2.transform.localPosition.y,mapObj2.transform.localPosition.z);
			nextButtonObj.SetActive(false);
			prevButtonObj.SetActive(true);
			break;
		default:break;
		}
	}
	
	public void NotifyNextMapButtonClicked()
	{
		ShowMapWithIndex(2);
	}


	public void NotifyPrevMapButtonClicked()
	{
		ShowMapWithIndex(1);
	}
	
}
