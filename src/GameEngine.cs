/*
 * Runs the board for a match-three stage in Unity. It builds a grid of background tiles and cube
 * objects, keeps each cell's cube type in `_data` and its object in `_cubeData`, and reacts to
 * GameCube callbacks as cubes land, fall, are dragged or are destroyed. Update drives the
 * per-frame flow: a staged board fill, a queue of new cubes, the countdown clock, and the clear,
 * win and lose sequences that report to GameView. Matches are tested from the cell where a cube
 * lands (CubeAtPosition, then CheckDisappear). A destroyed cube turns its background cell gold,
 * can crack nearby ice or walls, and the column above refills with spawned cubes. After each
 * landing the board is scanned for a possible move and rebuilt if none exists, and the class also
 * handles Escape, pause and resume of the clock, and purchase results.
 */
using UnityEngine;
using System.Collections;

public class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Board size: x coordinates run 0..row-1 and y coordinates 0..colum-1, so every grid here is
	/// indexed [x,y]. GetCubePosition draws x upward (x*tileHeight) and y across (y*tileWidth),
	/// which makes x=0 the bottom row that cubes fall toward.
	/// </summary>
	public int colum;
	public int row;
	/// <summary>
	/// Cell size in panel units. tileWidth also sets the horizontal centre of spawned cubes and the
	/// vertical gap between cubes stacked at the spawn height.
	/// </summary>
	public float tileWidth;
	public float tileHeight;
	/// <summary>
	/// Highest cube type that random generation can return. Start clamps it to 7, and GameStart
	/// overwrites it per stage with 5, 6 or 7, so inspector values above 7 never reach the
	/// generators.
	/// </summary>
	public int _cubeTypeCount;
	/// <summary>
	/// Returned by both GetCubeMoveSpeed and GetCubeFallSpeed, so swaps, slides and falls share one
	/// speed.
	/// </summary>
	public float _cubeMoveSpeed;

	public GameObject cubePrefab;
	public GameObject cubeFocusPrefab;
	public GameObject cubeBackgroundPrefab;
	/// <summary>
	/// When true, GenerateGameBackground also places a test object on each cell and hands it the
	/// cell's coordinates.
	/// </summary>
	private bool testCube = false;

	public GameObject cubeTestPrefab;
	public GameObject cubeBuletFire;
	public GameObject cubeBuletWater;
	public GameObject cubeBuletStone;
	public GameObject cubeBuletMetal;
	public GameObject cubeBuletWood;
	public GameObject cubeBuletBlack;
	public GameObject cubeBuletLight;
	public GameObject fireAttackEffectPrefab;
	public GameObject waterAttackEffectPrefab;
	public GameObject woodHealEffectPrefab;
	public GameObject metalAttackEffectPrefab;
	public GameObject stoneAttackEffectPrefab;
	public GameObject blackAttackEffectPrefab;
	public GameObject lightAttackEffectPrefab;

	//magic prefab
	public GameObject magicColumPrefab;
	public GameObject magicRowPrefab;
	public GameObject magicSquarePrefab;
	public GameObject magicAllPrefab;
	public GameObject magicTimePrefab;
	public GameObject magicScoreFactorPrefab;

	/// <summary>
	/// While a loss is pending and this is set, Update never counts down to StageLose. The pending
	/// flag stays set until GameStart resets it.
	/// </summary>
	public bool timeMode = false;

	public GameObject DestroyWallEffectPrefab;
	public GameObject DestroyIceEffectPrefab;

	public UIPanel _background1Panel;

	/// <summary>
	/// Round length in seconds. GameStart sets it to 300, plus 120 and/or 300 for the purchased
	/// extensions, so it ranges from 300 to 720.
	/// </summary>
	public int timeLimit = 100;
	/// <summary>
	/// Chooses the gold-cell sprite names. When false, gold cells show the same sprite as blank
	/// cells.
	/// </summary>
	public bool SJQMode = true;

	/// <summary>
	/// Moment of the last GamePause. GameResume moves _gameStartTime forward by the span since
	/// then, so paused time is not counted against the clock.
	/// </summary>
	private System.DateTime backupPauseTime;

    /// <summary>
    /// Set in Start, so GetInstance returns null for any caller that runs before this component's
    /// Start.
    /// </summary>
    private static GameEngine _instance = null;
	private UIPanel _gamePanel;
	private UIPanel _backgroundPanel;

	//=============Status define start=================//
	private const int GAME_CUBE_SWITCHING = -2;
	private const int GAME_CUBE_DESTROYING = -1;

	/// <summary>
	/// Cell values 1..7. The element constants below reuse the same numbers, so GAME_CUBE_FIRE and
	/// GAME_CUBE_TYPE1 name the same value and cube types double as elements.
	/// </summary>
	public const int GAME_CUBE_NONE = 0;
	public const int GAME_CUBE_TYPE1 = 1;
	public const int GAME_CUBE_TYPE2 = 2;
	public const int GAME_CUBE_TYPE3 = 3;
	public const int GAME_CUBE_TYPE4 = 4;
	public const int GAME_CUBE_TYPE5 = 5;
	public const int GAME_CUBE_TYPE6 = 6;
	public const int GAME_CUBE_TYPE7 = 7;

	public const int GAME_CUBE_FIRE = 1;
	public const int GAME_CUBE_WATER = 2;
	public const int GAME_CUBE_METAL = 3;
	public const int GAME_CUBE_WOOD = 4;
	public const int GAME_CUBE_STONE = 5;
	public const int GAME_CUBE_BLACK = 6;
	public const int GAME_CUBE_LIGHT = 7;
	/// <summary>
	/// Local y at which spawned cubes start, above the board. Each cube already in fallingCubes
	/// raises the next spawn by one tileWidth, so new cubes start stacked rather than on top of
	/// each other.
	/// </summary>
	private const int BIRTH_PLACE_OFFSET = 800;

	/// <summary>
	/// GetCubeDamage draws Random.Range(12, 18). The integer overload excludes the upper bound, so
	/// damage is 12..17.
	/// </summary>
	private const int CUBE_DAMAGE = 15;

	/// <summary>
	/// Cube type or marker per cell, with 0 meaning empty. InitCubeData reallocates it, and
	/// CubeAtPosition, FixColum and the fall routines keep it in step with where cubes settle.
	/// </summary>
	private int[,] _data;
	/// <summary>
	/// Cube object recorded for each cell, or null when none. It can lag a moving cube's own target
	/// coordinate; CubeAtPosition, UpdateCubeObject and NotifyFalling reconcile it.
	/// </summary>
	private GameObject[,] _cubeData;
	/// <summary>
	/// Background sprite object per cell. Gold, ice and wall changes swap the sprite on these
	/// objects in place instead of rebuilding the background.
	/// </summary>
	private GameObject[,] _backgroundBlock;

	/// <summary>
	/// Cell reached by the last drag, or by a landing while nothing else moved. Matches and slides
	/// reset the column part to -1.
	/// </summary>
	private int _moveCubeX;
	private int _moveCubeY;
	/// <summary>
	/// Set when a drag slides a cube into an empty cell.
	/// </summary>
	private bool _moveCubeFlag;

	//for init
	private int _gameState;
	private const int GAME_STATE_NONE = 0;
	private const int GAME_STATE_INIT = 1;
	private const int GAME_STATE_READY = 2;
	private const int GAME_STATE_DISTROYING = 3;
	private const int GAME_STATE_OVER = 4;

	/// <summary>
	/// Fill cursor for the staged board build. y advances first and wraps into the next x, so cells
	/// fill one x row at a time from the bottom.
	/// </summary>
	private int _gameInitIndexX;
	private int _gameInitIndexY;
	private int _gameInitFrameIndex;
	/// <summary>
	/// Update places a batch of cells only on frames where _gameInitFrameIndex is a multiple of
	/// this value, so one row appears every second frame.
	/// </summary>
	private const int GAME_INIT_FRMAE_GAP = 2;//frames
	//for birth
	private Queue birthQueue;
	private int birthQueueIndex;
	//all falling cubes
    private ArrayList fallingCubes;
	//all cubes
    private ArrayList allCubes;

	//for switching
	private int _pressedCubeX;
	private int _pressedCubeY;
	private int _draggedCubeX;
	private int _draggedCubeY;
	/// <summary>
	/// Swap bookkeeping: cube 1 starts at the pressed cell and cube 2 at the target.
	/// _switchingCount counts landings on the two swap cells, and _switchingPass turns true when
	/// either landing makes a match. After both landings, a pass ends the swap and a miss calls
	/// ReSwitch to swap the cubes back.
	/// </summary>
	private bool _switching;
	private int _switchingCube1X;
	private int _switchingCube1Y;
	private int _switchingCube2X;
	private int _switchingCube2Y;
	private int _switchingCount;
	private bool _switchingPass;

	//game flags
	private bool _gamePause;
	private bool _gamePlaying;
	private bool _gameClear;

	/// <summary>
	/// After a clear, _timeBonusValue holds the remaining whole seconds. Update drains one every
	/// _timeBonusFrameGap frames and adds a coin for each.
	/// </summary>
	private bool _timeBonus;
	private int _timeBonusValue;
	private int _timeFrameIndex;
	private int _timeBonusStep = 1;
	private int _timeBonusFrameGap = 2;
	/// <summary>
	/// Guards GameVictoryPending the same way _pendingGameVictory does. It stays true after the
	/// victory is reported, so a second win cannot be queued until GameStart clears it.
	/// </summary>
	private bool _gamePendingV;
	/// <summary>
	/// Frame counter for the clear animation. Every GAME_CLEAR_GAP frames the next cube in allCubes
	/// falls away, and once the counter passes GAME_CLEAR_FRAME_COUNTS the time bonus starts.
	/// Checks happen at counts 0, 2, ..., 200, so at most 101 cubes are animated.
	/// </summary>
	private int _gameClearIndex;
	private const int GAME_CLEAR_GAP = 2;
	private const int GAME_CLEAR_FRAME_COUNTS = 200;
	private GameObject _cubeBackground;
	/// <summary>
	/// A pending result waits GAME_OVER_PENDING_FRAMES frames, counted in _pendingFrameCount,
	/// before GameView is told. Every setter of either flag returns early when one is already set,
	/// so only one result is queued at a time.
	/// </summary>
	private bool _pendingGameLose;
	private bool _pendingGameVictory;
	private int _pendingFrameCount;

	private const int GAME_OVER_PENDING_FRAMES = 30;

	//For PC
	System.DateTime lastUpdateTime;
	//For timer
	private System.DateTime _gameStartTime;

	//For Hint
	private int hintX;
	private int hintY;
	private int hintDirection;
	public const int HINT_DRECTION_LEFT = 1;
	public const int HINT_DRECTION_RIGHT = 2;
	public const int HINT_DRECTION_UP = 3;
	public const int HINT_DRECTION_DOWN = 4;

	/// <summary>
	/// Set on Escape key-down, so the key-up handler in OnGUI fires once per press even though
	/// OnGUI can run several times per frame.
	/// </summary>
	private bool escPressed;

	private bool _pausedByInterstitial;

	//for reopen delay
	private bool _pendingDisplayInterstitial;
	private int _pendingDisplayInterstitialIndex;
	private const int INTERSTITIAL_GAP_FRAMES = 20;

	/// <summary>
	/// Set by the stage 2 tip. From then on, neither the stage 1 nor the stage 2 warning is shown
	/// again by this component.
	/// </summary>
	private bool _trainedFlag;
	/// <summary>
	/// Reset to false at each GameStart and exposed through VideoAdsBonusFlag.
	/// </summary>
	private bool _videoAdsBonusFlag;

	private static int[,] stage37 = new int[,] {
	                         	{1,3,2,3,5,5,4,1},
	                         	{3,4,1,4,3,3,1,3},
	                         	{2,2,4,3,4,1,3,4},
	                         	{2,3,3,1,1,1,2,1},
	                         	{3,1,1,4,2,4,2,1},
	                         	{3,4,2,3,3,3,3,4},
	                         	{1,4,1,4,4,5,4,3},
	                         	{1,1,2,2,3,3,1,2}
	                         };

	/// <summary>
	/// Acts on Escape release. An open message window is closed first and consumes the press.
	/// Otherwise the current view decides: pause during a level, return to the main view from
	/// about, chart, shop and chapter-complete, and ask to quit on the main view.
	/// </summary>
	void OnGUI()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			escPressed=true;
		}
		if(Input.GetKeyUp(KeyCode.Escape)&&escPressed)
		{

			escPressed=false;
			if(MessageWindow.GetInstance().IsMessageWindowOn())
			{
				MessageWindow.GetInstance().Hide();
				return;
			}

			switch(UIManager.GetInstance().CurrentView())
			{
			case UI_VIEW_TYPE.VIEW_LEVEL:
			           GameView.GetInstance().GamePause();
						break;
			case UI_VIEW_TYPE.VIEW_ABOUT:
			case UI_VIEW_TYPE.VIEW_CHART:		
			case UI_VIEW_TYPE.VIEW_SHOP:
			case UI_VIEW_TYPE.VIEW_CHAPTER_COMPLETE:
						UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
						break;
			case UI_VIEW_TYPE.VIEW_MAIN:
					MessageWindow.GetInstance().ShowMessage("Quit?", "Quit game?", MessageWindow.MESSAGE_WINDOW_QUIT_GAME);
						break;
			default:
				break;
			}
		}
	}
	/**
	 * \brief initialize
	 */
	void Start()
	{
		// Registers the singleton before anything else in Start. Pending results and their frame
		// counter start cleared.
		_instance = this;
        _pendingGameLose = false;
        _pendingGameVictory = false;
        _pendingFrameCount = 0;

		// Expects children Anchor/GamePanel, the parent of cubes, and Anchor/BackgroundPanel, the
		// parent of background tiles. If Anchor is missing, Find returns null and the .gameObject
		// access throws.
		GameObject anchorObj = transform.Find("Anchor").gameObject;
		_gamePanel = anchorObj.transform.Find("GamePanel").GetComponent(typeof(UIPanel)) as UIPanel;
		_backgroundPanel = anchorObj.transform.Find("BackgroundPanel").GetComponent(typeof(UIPanel)) as UIPanel;

		if (_cubeTypeCount > GAME_CUBE_TYPE7 )//max 7
			_cubeTypeCount = GAME_CUBE_TYPE7;

		// GAME_STATE_NONE keeps Update's staged fill idle until GameStart or GameReinit switches
		// to GAME_STATE_INIT.
		ToState(GAME_STATE_NONE);

		//For fps
		lastUpdateTime = System.DateTime.Now;
		// Many timings in this class count frames (fill, spawn queue, clear animation, time bonus,
		// result delays), so their real duration shrinks as the frame rate rises.
		Application.targetFrameRate = 600;

		// The extra background panel stays hidden until GenerateGameBackground shows it.
		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.SetActive(false);
		}
	}	

	/// <summary>
	/// Starts the end-of-stage sequence. Update animates the cubes away, then drains the time
	/// bonus, then calls NotifyGameClearFinish.
	/// </summary>
	public void GameClear()
	{
		_gameClearIndex = 0;
		_gameClear = true;
	}

	/// <summary>
	/// Counts one call toward the interstitial delay and requests the ad once the count passes
	/// INTERSTITIAL_GAP_FRAMES. It does not test _pendingDisplayInterstitial itself, so the caller
	/// decides when counting applies.
	/// </summary>
	private void CheckInterstitial()
	{
		_pendingDisplayInterstitialIndex++;
		
		if(_pendingDisplayInterstitialIndex>INTERSTITIAL_GAP_FRAMES)
		{
			_pendingDisplayInterstitial = false;
			if(!AdBannerManager.IsAdDisabled())
			{
				AdBannerManager.GetInstance().ShowInterstitialAD();
			}
		}
		
	}
	
	public bool PausedByInterstitial
	{
		get{return _pausedByInterstitial;}
	}
	
	/// <summary>
	/// Only the resume side does anything: it arms the interstitial countdown from zero.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			
			
		}
		else
		{
			_pendingDisplayInterstitial = true;
			_pendingDisplayInterstitialIndex = 0;
		}
	}


	/**
	 * \brief game logic
	 */
	void Update ()
	{
		// The branches below form a priority chain: time bonus, clear animation, pending loss,
		// pending victory, pause. Each returns, so the clock, staged fill and spawn queue run only
		// when none of them is active.
		if(_timeBonus)
		{
			_timeFrameIndex++;
			// With _timeBonusFrameGap at 2, one second of bonus is converted every second frame,
			// so 120 seconds left take about 240 frames.
			if(_timeFrameIndex%_timeBonusFrameGap!=0)
			{
				return;
			}
			if(_timeBonusValue>0)
			{
				// Shows the clock as if the leftover time were running out. With timeLimit 300 and
				// 120 seconds left it passes 180000 ms, and each drained second moves the display
				// one second closer to the limit.
				GameClock.GetInstance().UpdateTimeEx(timeLimit*1000-_timeBonusValue*1000, timeLimit);
				// _timeBonusStep is 1, so every drained second adds one coin; the coin sound plays
				// only on multiples of ten.
				if(_timeBonusValue%_timeBonusStep==0)
				{
					if(_timeBonusValue%10==0)
					{
						MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CORNS, 100, 2);
					}

					UserManager.GetInstance().AddCorns(1);
				}

				_timeBonusValue--;
			}
			else
			{
				// The bonus has reached zero, or started at zero or below, and the view is told
				// the clear sequence is finished.
				_timeBonus = false;
				GameView.GetInstance().NotifyGameClearFinish();
			}
			return;
		}
		else if(_gameClear)
		{
			// Every GAME_CLEAR_GAP frames, the cube at index counter/GAP in allCubes is sent off
			// with FallClear. Indices past the end of the list are skipped while the counter keeps
			// running to its limit.
			if((_gameClearIndex%GAME_CLEAR_GAP)==0)
			{
				if((_gameClearIndex/GAME_CLEAR_GAP)<allCubes.Count)
				{
					GameObject cube = allCubes[_gameClearIndex/GAME_CLEAR_GAP] as GameObject;
					GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
					cubeInstance.FallClear();
				}
			}
			_gameClearIndex++;
			if(_gameClearIndex>GAME_CLEAR_FRAME_COUNTS)
			{
				_gameClear = false;

				_timeBonus = true;
				_timeFrameIndex = 0;
			}
			return;
		}
		else if(_pendingGameLose)
		{
			// In time mode the pending loss is held here and not reported from this branch.
			if(timeMode)
			{
				//nothing to do here
			}
			else
			{
				// The test is greater-than, so 31 frames pass before StageLose is reported.
				_pendingFrameCount++;
				if(_pendingFrameCount>GAME_OVER_PENDING_FRAMES)
				{
					_pendingGameLose = false;
					GameView.GetInstance().StageLose();
				}
			}
			return;
		}
		else if(_pendingGameVictory)
		{
			// Same 31-frame delay, after which StageVictory is reported and the clock stops.
			_pendingFrameCount++;
			if(_pendingFrameCount>GAME_OVER_PENDING_FRAMES)
			{
				_pendingGameVictory = false;
				GameView.GetInstance().StageVictory();

				_gamePlaying = false;
			}
			return;
		}
		else if(_gamePause)
		{
			return;
		}

		if(_gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory)
		{
			// Elapsed time is measured from _gameStartTime every frame rather than accumulated, so
			// AddTime and GameResume take effect by moving that baseline.
			System.DateTime currentTime = System.DateTime.Now;
			double gapMs = currentTime.Subtract(_gameStartTime).TotalMilliseconds;
			GameClock.GetInstance().UpdateTime(gapMs, timeLimit);

			// Time is up: the loss is queued through _pendingGameLose, so from the next frame the
			// pending-loss branch above counts down to StageLose, except in time mode.
			if(gapMs>timeLimit*1000)
			{
				if(!_pendingGameLose &&!_pendingGameVictory)
				{
					_pendingGameLose = true;
					_pendingFrameCount = 0;
					GameView.GetInstance().TimeUp();
					_gamePlaying = false;				
				}
			}
		}

		if(InState(GAME_STATE_INIT))
		{	
			// One batch every GAME_INIT_FRMAE_GAP frames. The loop places colum cells, which is
			// exactly one x row because the cursor starts at y=0, so a board of 8 rows takes 8
			// batches (16 frames).
			if(_gameInitFrameIndex%GAME_INIT_FRMAE_GAP==0)
			{
				for(int c=0;c<colum;c++)
				{
					// Wall cells get no cube, but the cursor still advances past them.
					if(false==StageManager.GetInstance().BackgroundBlockWall(_gameInitIndexX,_gameInitIndexY))
					{			
						// The type avoids completing a line of three with the two cells already
						// placed below or to the left, so the board does not start with matches.
						int type = GenerateRandomTypeEx(_gameInitIndexX,_gameInitIndexY);
						if(UserManager.GetInstance().Stage==37)
						{
						}

						GameObject cube = (GameObject)Object.Instantiate(cubePrefab);
						cube.transform.parent = _gamePanel.transform;
						cube.transform.localScale = new Vector3(1f,1f,1f);
						cube.transform.localPosition = GetCubePosition(_gameInitIndexX,_gameInitIndexY);
						GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
						cubeInstance.SetGameCoordinate(_gameInitIndexX,_gameInitIndexY);
						cubeInstance. StartMove(1);

						cubeInstance.SetCubeType(type);

						// The chain level comes from the stage data. The first matching of the
						// three chain flags wins, and an unchained cell clears any chain.
						if(StageManager.GetInstance().BackgroundBlockChain(_gameInitIndexX,_gameInitIndexY))
						{
							cubeInstance.EnableChain1();
						}
						else if(StageManager.GetInstance().BackgroundBlockDChain(_gameInitIndexX,_gameInitIndexY))
						{
							cubeInstance.EnableChain2();
						}
						else if(StageManager.GetInstance().BackgroundBlockTChain(_gameInitIndexX,_gameInitIndexY))
						{
							cubeInstance.EnableChain3();
						}
						else
						{
							cubeInstance.DisableChain();
						}
						// Registered in allCubes so that later cells' GenerateRandomTypeEx can see
						// this cube's type through GetCubeTypeEx1.
						allCubes.Add(cube);
					}

					_gameInitIndexY ++;
					if(_gameInitIndexY>=colum)
					{
						_gameInitIndexY=0;
						_gameInitIndexX++;
					}

					// The cursor has passed the last row: the board is complete, the state becomes
					// ready, and stage tips are shown.
					if(_gameInitIndexX>=row)
					{
						ToState(GAME_STATE_READY);

						if(UserManager.GetInstance().Stage==1 && !_trainedFlag)
						{
							MessageWindow.GetInstance().ShowWarning("Make all blocks golden to finish this level!");
						}
						if(UserManager.GetInstance().Stage==2 && !_trainedFlag)
						{
							_trainedFlag = true;
							MessageWindow.GetInstance().ShowWarning("Tips: You can move jewels to empty space horizontally.");
						}

						// Review prompt on stages 10, 15, 20 and so on, until the user record says
						// it was shown.
						if((UserManager.GetInstance().Stage%5==0)
						   &&(UserManager.GetInstance().Stage>5)
						   &&(UserManager.GetInstance().NotifiedForReview==false))
						{
							MessageWindow.GetInstance().ShowMessage(string.Empty, "Would you please write a 5-star review and get 5000 coins?\nThank you!", MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW);
						}
					}
				}
			}
			_gameInitFrameIndex ++;
		}

		// Spawns requested through birthOneCube are processed one every second frame, spreading
		// queued cubes over several frames.
		if(birthQueue!=null && birthQueue.Count>0)
		{
			Debug.Log("birthQueueIndex="+birthQueueIndex);
			birthQueueIndex ++;
			if(birthQueueIndex%2==0)
			{
				birthOneCubeDo((int)birthQueue.Dequeue());
			}
		}
	}

	public static GameEngine GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// True while the round clock runs.
	/// </summary>
	public bool GameTimePlaying()
	{
		return _gamePlaying;
	}

	public bool GamePendingEnd()
	{
		return (_pendingGameLose || _pendingGameVictory);
	}

	/// <summary>
	/// Queues a loss unless a result is already pending. The game is paused, yet Update checks
	/// _pendingGameLose before the pause flag, so the result countdown still proceeds. A loss
	/// analytics event is logged with the stage.
	/// </summary>
	public void GameLosePending()
	{
		if(_pendingGameLose ||_pendingGameVictory)//Keep only one result
		{
			return;
		}
		_pendingFrameCount = 0;
		_pendingGameLose = true;

		GamePause();

		FireBaseManager.GetInstance().AnalyticsLevelFail(UserManager.GetInstance().Stage);
	}

	/// <summary>
	/// Queues a win once per round. The remaining time is timeLimit minus the whole elapsed
	/// seconds: 125.7 seconds into a 300-second round gives 175, which the time bonus after
	/// GameClear converts to coins. Zero or less gives no bonus.
	/// </summary>
	public void GameVictoryPending()
	{
		if(_pendingGameLose ||_pendingGameVictory ||_gamePendingV)
		{
			return;
		}
		_pendingFrameCount = 0;
		_pendingGameVictory = true;
		_gamePendingV = true;

		System.DateTime currentTime = System.DateTime.Now;
		double gapMs = currentTime.Subtract(_gameStartTime).TotalMilliseconds;
		
		_timeBonusValue = timeLimit- (int)(gapMs/1000);

		FireBaseManager.GetInstance().AnalyticsLevelFinish(UserManager.GetInstance().Stage);

		if(UserManager.GetInstance().Stage==5)
		{
			TapjoyUnity.Tapjoy.ActionComplete("YOUR_TAPJOY_ACTION_ID");
		}
	}

	/// <summary>
	/// Rebuilds the board without touching the clock. Every GameCube under the game panel is
	/// destroyed at once, the background is torn down and regenerated from the stage data as it
	/// currently stands, and InitCubeData restarts the staged fill. CubeAtPosition calls this when
	/// no move remains.
	/// </summary>
	public void GameReinit()
	{
		//remove cubes
		int childrenCount = _gamePanel.transform.childCount;
		for(int i=0;i<childrenCount;i++)
		{

			GameObject cube = _gamePanel.transform.GetChild(i).gameObject;
			if(cube==null)
			{
				continue;
			}
			GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance!=null)
			{
				cubeInstance.DestroyMeIm();
			}
		}

		if(_cubeBackground!=null)
		{
			Destroy(_cubeBackground);
		}

		DestroyGameBackground();
		// Entering GAME_STATE_INIT makes Update refill the board from the cursor that InitCubeData
		// resets below.
		ToState(GAME_STATE_INIT);
		GenerateGameBackground();
		InitCubeData();
		InitCubeFocus();
	}

    public bool VideoAdsBonusFlag
    {
        get { return _videoAdsBonusFlag; }
        set { _videoAdsBonusFlag = value; }
    }
	/**
	 * \brief start game
	 */
	public void GameStart()
	{
		// The number of cube types grows with the stage: stage 1 or lower uses 5, stages 2 to 39
		// use 6, and later stages use 7.
		if(StageManager.GetInstance().CurrentStage<=1)
		{
			_cubeTypeCount = GAME_CUBE_TYPE5;
		}
		else if(StageManager.GetInstance().CurrentStage<=39)
		{
			_cubeTypeCount = GAME_CUBE_TYPE6;
		}
		else
		{
			_cubeTypeCount = GAME_CUBE_TYPE7;
		}

        VideoAdsBonusFlag = false;

		// 300 seconds base; each purchased extension adds its minutes, and both can apply together
		// for 720 seconds.
		timeLimit = 300;
		if(UserManager.GetInstance().Plus2Min)
		{
			timeLimit+=120;
		}
		if(UserManager.GetInstance().Plus5Min)
		{
			timeLimit+=300;
		}

		ToState(GAME_STATE_INIT);

		// The clock baseline is set only when no round is running, so calling GameStart during
		// play keeps the elapsed time.
		if(!_gamePlaying)
		{
			_gameStartTime = System.DateTime.Now;
		}
		_gamePause = false;
		// Only the loss flag is cleared here; _pendingGameVictory is cleared by Update when the
		// win is reported.
		_pendingGameLose  = false;
		_gamePlaying = true;
		_gamePendingV = false;


		// Stage data is reinitialised for the view's stage before GenerateGameBackground reads it.
		StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);
		GenerateGameBackground();
		InitCubeData();
		InitCubeFocus();

	}

	private void InitCubeFocus()
	{
	}

	/// <summary>
	/// Allocates fresh grids and lists sized row by colum and resets the fill cursor. The lists are
	/// replaced rather than cleared, so objects left in the old ones are no longer tracked.
	/// </summary>
	private void InitCubeData()
	{
		_data = new int[row,colum];
		_cubeData = new GameObject[row,colum];

		birthQueue = new Queue();
		fallingCubes = new ArrayList();
		allCubes = new ArrayList();

		_gameInitIndexX = 0;
		_gameInitIndexY = 0;
		_gameInitFrameIndex = 0;

		// -1 means no cell is pressed; CheckCanMove requires both values to be non-negative.
		_pressedCubeX = -1;
		_pressedCubeY = -1;
	}

	/// <summary>
	/// Switches state and returns the previous one.
	/// </summary>
	private int ToState(int newState)
	{
		int oldState = _gameState;
		_gameState = newState;
		return oldState;
	}

	private bool InState(int state)
	{
		return (_gameState==state);
	}

	/// <summary>
	/// The column centre (y+1)*tileWidth - tileWidth/2 equals y*tileWidth + tileWidth/2, the same x
	/// as GetCubePosition; y is fixed at the spawn height.
	/// </summary>
	private void SetBirthPlace(GameObject obj,int xCo,int yCo)
	{
		obj.transform.localPosition = 	new Vector3((yCo+1)*tileWidth - tileWidth/2f, BIRTH_PLACE_OFFSET, 0);
	}
 
	/// <summary>
	/// Finds the cube whose target coordinate is (xCo,yCo) by scanning allCubes. It returns -1 when
	/// there is none, including coordinates off the board, and no generated type (1..7) can equal
	/// that.
	/// </summary>
	private int GetCubeTypeEx1(int xCo,int yCo)
	{
		GameCube cube;

		foreach(GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.GetCOX()==xCo && cube.GetCOY()==yCo)
			{
				return cube.GetCubeType();
			}
		}

		return -1;
	}
	/**
	 * \brief Generate random type and make sure not to generate a combination block 
	 */
	private int GenerateRandomTypeEx(int xCo,int yCo)
	{
		int type = Random.Range(GAME_CUBE_TYPE1,_cubeTypeCount+1);//include _cubeTypeCount,so "+1"

		int typeX1 = GetCubeTypeEx1(xCo-1,yCo);
		int typeX2 = GetCubeTypeEx1(xCo-2,yCo);
		int typeY1 = GetCubeTypeEx1(xCo,yCo-1);
		int typeY2 = GetCubeTypeEx1(xCo,yCo-2);

		// Rerolls while the roll would complete a line of three with the two cells below (x-1,
		// x-2) or the two before it in y (y-1, y-2), which the fill order has already placed. If
		// (2,3) and (1,3) are both 4, any roll of 4 at (3,3) is redrawn. At most two values are
		// excluded, so with three or more types the loop ends.
		while((type==typeX1 && type==typeX2)
			  ||(type==typeY1 && type==typeY2))
		{
			type = Random.Range(GAME_CUBE_TYPE1,_cubeTypeCount+1);
		}

		return type;
	}

	/// <summary>
	/// Plain draw without the line check, used for spawned cubes, so refills can land in ready-made
	/// matches.
	/// </summary>
	private int GenerateRandomType()
	{
		return Random.Range(GAME_CUBE_TYPE1,_cubeTypeCount+1);
	}

	/// <summary>
	/// Plays the combo sound for the current chain count and returns the count. Counts 2 to 6 each
	/// have their own clip, 7 to 20 share one, and 1 or above 20 play nothing.
	/// </summary>
	public int GetMagicFactor()
	{
		switch(magicFactor)
		{
		case 2:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_2, 100, 3);
			break;
		case 3:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_3, 100, 3);
			break;
		case 4:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_4, 100, 3);
			break;
		case 5:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_5, 100, 3);
			break;
		case 6:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_6, 100, 3);
			break;
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_7, 100, 3);
			break;
			
		default:
			break;
		}

		return magicFactor;
	}
	/**
	 * \brief Check disappear block
	 */
	private bool CheckDisappear(int xCo,int yCo)
	{
		// Tests the runs through (xCo,yCo) on both axes, counting settled cubes of the same type,
		// and destroys any run of three or more. It returns whether anything was destroyed.
		int sameType;
		bool destroied = false;
		int rightDestroyed = 0;
		int leftDestroyed = 0;

		// No cube is recorded here, so nothing can match.
		if (_cubeData[xCo,yCo]==null)
		{
			return destroied;
		}


		//Check horizontal
		{
			// This block scans along x, which GetCubePosition draws vertically. leftDestroyed and
			// rightDestroyed count matching cells at lower and higher x. Example: type 5 at (3,2),
			// with 5 at (2,2) and (1,2) and 2 at (4,2), gives left 2, right 0 and a total of 3.
			sameType = 1;
			for(int i=xCo-1;i>=0;i--)
			{
				if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
				{
					sameType++;
					leftDestroyed++;
				}
				else
				{
					i=-1;
					break;
				}
			}

			for(int i=xCo+1;i<row;i++)
			{
				if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
				{
					sameType++;
					rightDestroyed++;
				}
				else
				{
					i=10;
					break;
				}
			}

			if(sameType>=3)
			{
				bool specialCube = false;
	
				int xArray = 0;
				// A match made while a swap is in flight starts the chain at 1; any other match,
				// such as cubes settling after an earlier clear, adds one. An L or cross shape
				// adds twice, since both axis blocks run.
				if(_switching)
				{
					magicFactor = 1;
				}
				else
				{
					magicFactor ++;
				}
				if(specialCube)
				{
	
					InvokeSkillMagic(xCo,yCo,_data[xCo,yCo]);
				}

				// Destruction runs from the far high-x end toward lower x, with xArray giving each
				// cube one more delay frame. In the example above, (3,2) gets 0, (2,2) gets 1 and
				// (1,2) gets 2.
				for(int i=xCo+rightDestroyed;i>xCo;i--)
				{
					if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
					{
						if(specialCube && _data[xCo,yCo]!=GAME_CUBE_WOOD)
						{
							InvokeSkillMagic(i,yCo,_data[xCo,yCo]);
						}
						DestroyCube(i,yCo,xArray++);
					}
					else
					{
						i=10;
						break;
					}
				}
			
				DestroyCube(xCo,yCo,xArray++);

				for(int i=xCo-1;i>=0;i--)
				{
					if(IsCubeOfType(i,yCo,_data[xCo,yCo]))
					{
						if(specialCube && _data[xCo,yCo]!=GAME_CUBE_WOOD)
						{
							InvokeSkillMagic(i,yCo,_data[xCo,yCo]);
						}
						DestroyCube(i,yCo,xArray++);
					}
					else
					{
						i=-1;
						break;
					}
				}
				destroied = true;
			}
		}
		//Check vertical
		{
			// This block scans along y, drawn horizontally, and destroys without delays.
			sameType = 1;
			for(int i=yCo-1;i>=0;i--)
			{
				if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
				{
					sameType++;
				}
				else
				{
					i=-1;
					break;
				}
			}

			for(int i=yCo+1;i<colum;i++)
			{
				if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
				{
					sameType++;
				}
				else
				{
					i=10;
					break;
				}
			}
			if(sameType>=3)
			{
				bool specialCube = false;
				if(_switching)
				{
					magicFactor = 1;
				}
				else
				{
					magicFactor ++;
				}
				// The landing cell goes first, then the cells at lower y, then those at higher y.
				DestroyCube(xCo,yCo);
				if(specialCube)
				{

					InvokeSkillMagic(xCo,yCo,_data[xCo,yCo]);
				}
				
				for(int i=yCo-1;i>=0;i--)
				{
					if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
					{
						if(specialCube && _data[xCo,yCo]!=GAME_CUBE_WOOD)
						{
							InvokeSkillMagic(xCo,i,_data[xCo,yCo]);
						}
						DestroyCube(xCo,i);
					}
					else
					{
						i=-1;
						break;
					}
				}
				for(int i=yCo+1;i<colum;i++)
				{
					if(IsCubeOfType(xCo,i,_data[xCo,yCo]))
					{
						if(specialCube && _data[xCo,yCo]!=GAME_CUBE_WOOD)
						{
							InvokeSkillMagic(xCo,i,_data[xCo,yCo]);
						}
						DestroyCube(xCo,i);
					}
					else
					{
						i=10;
						break;
					}
				}
				destroied = true;
			}
		}

		if(destroied)
		{
			_moveCubeY = _moveCubeY = -1;//stop this column
		}
		return destroied;
	}

	public void InvokeSkillMagic(int xCo,int yCo,int type)
	{

	}

	/// <summary>
	/// Gives time back by moving the clock baseline later, capped at the whole seconds already
	/// elapsed so elapsed time never goes below zero. At 40.8 seconds in, a request for 60 adds 40
	/// and leaves 0.8 elapsed. A clock sound plays either way.
	/// </summary>
	public void AddTime(float second)
	{

		System.DateTime currentTime = System.DateTime.Now;
		double gapMs = currentTime.Subtract(_gameStartTime).TotalMilliseconds;
		
		int gap = (int)(gapMs/1000); //Add time has restriction
		if(second>gap)
		{
			second = gap;
		}
		_gameStartTime = _gameStartTime.AddSeconds(second);

		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_CLOCK, 100, 3);
	}

	/// <summary>
	/// True only when a cell is pressed and (xCo,yCo) is its orthogonal neighbour, at Manhattan
	/// distance 1. The pressed cell itself and diagonals give false.
	/// </summary>
	private bool CheckCanMove(int xCo,int yCo)
	{
		if(_pressedCubeX==xCo && _pressedCubeY==yCo)
		{
			return false;
		}

		if(_pressedCubeX >= 0 && _pressedCubeY >= 0 
		   && (Mathf.Abs(xCo-_pressedCubeX)+Mathf.Abs(yCo-_pressedCubeY))==1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Records the pressed cell before any guard, so a following drag always starts from the latest
	/// touch. The result is false on every path.
	/// </summary>
	public bool NotifyClickCube(int xCo,int yCo,GameObject cube)
	{
		_pressedCubeX = xCo;
		_pressedCubeY = yCo;

		if(_switching)
		{
			return false;
		}

		if(ISDestroying(xCo,yCo))
		{
			return false;
		}

		if(HaveMovingCubes())
		{
			return false;
		}

			return false;//Don't tap to move any more. Tap to switch.
	}
	/// <summary>
	/// Sends both swapped cubes back after a swap that made no match. _switchingPass is set first,
	/// so the return landings end the swap instead of bouncing again, and the count restarts for
	/// those two landings. The cube now recorded at cell 1 heads to cell 2 and vice versa.
	/// </summary>
	private void ReSwitch()
	{
		_switching = true;
		_switchingPass = true;
		_switchingCount = 0;

		if(_cubeData[_switchingCube1X,_switchingCube1Y]==null)
		{
			return;
		}
		if(_cubeData[_switchingCube2X,_switchingCube2Y]==null)
		{
			return;
		}
		{
			GameCube cube = _cubeData[_switchingCube1X,_switchingCube1Y].GetComponent(typeof(GameCube)) as GameCube;		
			cube.SetGameCoordinate(_switchingCube2X,_switchingCube2Y);
			cube.StartMove(1f);
	
			_data[_switchingCube1X,_switchingCube1Y] = GAME_CUBE_SWITCHING;
		}

		{
			GameCube cube = _cubeData[_switchingCube2X,_switchingCube2Y].GetComponent(typeof(GameCube)) as GameCube;	
			cube.SetGameCoordinate(_switchingCube1X,_switchingCube1Y);				 
			cube.StartMove(1);
			
			_data[_switchingCube2X,_switchingCube2Y] = GAME_CUBE_SWITCHING;			
		}
	}

	private void Switch(int xCo,int yCo)
	{
		// Nothing happens if either slot has no recorded cube. Otherwise both _data cells become
		// GAME_CUBE_SWITCHING until each cube lands, which keeps them out of match tests and lets
		// CubeAtPosition recognise the swap cubes.
		if(_cubeData[_pressedCubeX,_pressedCubeY] == null
		   || _cubeData[xCo,yCo] == null)
		{
            Debug.Log("Switch   one null");
			return;
		}
		_switching = true;
		_switchingPass = false;
		_switchingCube1X = _pressedCubeX;
		_switchingCube1Y = _pressedCubeY;
		_switchingCube2X = xCo;
		_switchingCube2Y = yCo;
		_switchingCount = 0;

		{
			GameCube cube = _cubeData[_pressedCubeX,_pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;		
			cube.SetGameCoordinate(xCo,yCo);
			cube.StartMove(1.2f);
	
			_data[_pressedCubeX,_pressedCubeY] = GAME_CUBE_SWITCHING;
		}

		{
			GameCube cube = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;	
			cube.SetGameCoordinate(_pressedCubeX,_pressedCubeY);				 
			cube.StartMove(1f);
			
			_data[xCo,yCo] = GAME_CUBE_SWITCHING;			
		}


	}
	/**
	 * \brief Destroy cube with data and cube object
	 */
	private void DestroyCube(int xCo,int yCo,int delayFrames=0)
	{
		// Off-board and empty cells are ignored, so callers can pass cells past the edge.
		// delayFrames is forwarded to the cube so a run can vanish in sequence.
		if(xCo<0 || xCo>=row)
		{
			return;
		}
		if(yCo<0 || yCo>=colum)
		{
			return;
		}

		if(_cubeData[xCo,yCo]==null)
		{
			return;
		}
		{
			GameCube cube = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;	
			cube.DestroyMe(delayFrames);
		}
	}
	/**
	 * \brief check if it's cube of type
	 */
	private bool IsCubeOfType(int xCo,int yCo,int type)
	{

		if(xCo<0 || xCo>=row)
		{
			return false;
		}

		if(yCo<0 || yCo>=colum)
		{
			return false;
		}

		if(_cubeData[xCo,yCo]==null)
		{
			return false;
		}
		
		GameCube cube = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;	
		// A cube still moving never counts, so matches only form among settled cubes; the cell's
		// _data value decides the type.
		if(cube.IsMoving())
		{
			return false;
		}

		return (_data[xCo,yCo] == type);
	}
	/**
	 * \brief Destroy background with _backgroundPanel
	 */
	private void DestroyGameBackground()
	{
		// Every child of the background panel is destroyed, including any test objects.
		int childrenCount = _backgroundPanel.transform.childCount;
		for(int i=0;i<childrenCount;i++)
		{
			Destroy(_backgroundPanel.transform.GetChild(i).gameObject);
		}

		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.SetActive(false);
		}
	}
	/**
	 * \brief get cube type by x y coordinates
	 */
	public int GetCubeType(int x,int y)
	{
		// Reads _data without a bounds check, so coordinates off the board throw.
		return _data[x,y];
	}
	/**
	 * \brief Generate blocks on _backgroundPanel
	 */
	private void GenerateGameBackground()
	{
		if(_background1Panel!=null)
		{
			_background1Panel.gameObject.SetActive(true);
		}

		// One background sprite per cell. The first stage predicate that holds picks the sprite,
		// in this order: wall 1, wall 2, ice 5 down to ice 1, plain wall (drawn with alpha 0, so
		// invisible), gold, blank, the other gold kind, then a default.
		_backgroundBlock = new GameObject[row,colum];
		for(int i=0;i<row;i++)
		{
			for(int j=0;j<colum;j++)
			{
				if(testCube)
				{
					GameObject backgroundTestObj = (GameObject)Object.Instantiate(cubeTestPrefab);
					backgroundTestObj.transform.parent = _backgroundPanel.transform;
					backgroundTestObj.transform.localScale = new Vector3(48f,48f,1f);
					backgroundTestObj.transform.localPosition = new Vector3(j*tileWidth,i*tileHeight,-4);
					
					CubeTestScript cube = backgroundTestObj.GetComponent(typeof(CubeTestScript)) as CubeTestScript;
					cube.SetCoordinates(i,j);
				}

				GameObject backgroundObj = (GameObject)Object.Instantiate(cubeBackgroundPrefab);
				_backgroundBlock[i,j] = backgroundObj;
				backgroundObj.transform.parent = _backgroundPanel.transform;
				// Tiles are scaled to the cell size and placed at j*tileWidth, i*tileHeight, the
				// same x-up, y-across layout the cubes use.
				backgroundObj.transform.localScale = new Vector3(tileWidth,tileHeight,1f);
				backgroundObj.transform.localPosition = new Vector3(j*tileWidth,i*tileHeight,1f);
				
				UISprite cubeBackgroundSp = backgroundObj.GetComponent(typeof(UISprite)) as UISprite;

				if(StageManager.GetInstance().BackgroundBlockWall1(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeBackground7";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockWall2(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeBackground8";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockIce5(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeTerrainIce5";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockIce4(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeTerrainIce4";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockIce3(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeTerrainIce3";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockIce2(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeTerrainIce2";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockIce1(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeTerrainIce1";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockWall(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeBackground2";
					cubeBackgroundSp.alpha = 0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockGold(i,j))
				{
					
					if(SJQMode)
					{
						cubeBackgroundSp.spriteName = "cubeBackground1";
					}
					else
					{
						cubeBackgroundSp.spriteName = "cubeBackground";
					}
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockBlank(i,j))
				{
					cubeBackgroundSp.spriteName = "cubeBackground";
					cubeBackgroundSp.alpha = 1.0f;
				}
				else if(StageManager.GetInstance().BackgroundBlockGold_H(i,j))
				{
					if(SJQMode)
					{
						cubeBackgroundSp.spriteName = "cubeBackground2";
					}
					else
					{
						cubeBackgroundSp.spriteName = "cubeBackground";
					}
					cubeBackgroundSp.alpha = 1.0f;
				}
				else
				{
					cubeBackgroundSp.spriteName = "cubeBackground";
					cubeBackgroundSp.alpha = 1.0f;
				}

				// Depth -1 puts every tile behind widgets with higher depth.
				cubeBackgroundSp.depth = -1;
			}
		}
	}

	public Vector3 GetCubePosition(int x,int y)
	{
		// Centre of cell (x,y). With 80-unit tiles, cell (2,3) maps to (280, 200, -0.5).
		return new Vector3(y*tileWidth+tileWidth/2, x*tileHeight+tileHeight/2, -0.5f);
	}

	public float GetCubeMoveSpeed()
	{
		return _cubeMoveSpeed;
	}

	public float GetCubeFallSpeed()
	{
		return _cubeMoveSpeed;
	}

	/**
	 * \brief When a cube destroyed,fix block on col by exchange
	 */
	private void FixColum(int col)
	{
		// Rebuilds _data and _cubeData for one column from the target coordinates in allCubes. The
		// first cube claiming each x is recorded there. When a later cube claims an x already
		// taken, the last such cube is redirected to the lowest unclaimed x: with row 8 and claims
		// 0, 1, 1, 3, the duplicate goes to 2.
		GameCube cubeInstance;
		GameObject cubeToBeFixed = null;

		bool[] covered = new bool[row];
		for (int i=0;i<row;i++)
		{
			covered[i] = false;
		}
		foreach(GameObject cube in allCubes)
		{
			cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance.GetCOY()==col)
			{
				if(covered[cubeInstance.GetCOX()])
				{
					cubeToBeFixed = cube;
				}
				else
				{
					covered[cubeInstance.GetCOX()] = true;
					// Cells that no cube claims keep their old values, since only claimed x
					// positions are written.
					_data[cubeInstance.GetCOX(),col] = cubeInstance.GetCubeType();
					_cubeData[cubeInstance.GetCOX(),col] = cube;
				}
			}
		}

		if(cubeToBeFixed!=null)
		{
			int nextSpot = 0;
			// The search stops at row-1, so if every lower x is claimed the duplicate is sent to
			// the top cell.
			for (;nextSpot<row-1;nextSpot++)
			{
				if(!covered[nextSpot])
				{
					break;
				}
			}
			
			cubeInstance = cubeToBeFixed.GetComponent(typeof(GameCube)) as GameCube;
			cubeInstance.SetGameCoordinate(nextSpot,col);
			cubeInstance. StartMove(1);
		}
	}
	/// <summary>
	/// True when the stage marks the cell chained and a cube is recorded there. FallOneLevel counts
	/// such cells as blocked at the top of a column, so an empty chain cell does not hold back
	/// spawns.
	/// </summary>
	private bool CubeChain(int xCo,int yCo)
	{
		return (StageManager.GetInstance().BackgroundBlockChain(xCo,yCo)
		        &&(_cubeData[xCo,yCo]!=null));

	}
	private bool CubeDChain(int xCo,int yCo)
	{
		return (StageManager.GetInstance().BackgroundBlockDChain(xCo,yCo)
		        &&(_cubeData[xCo,yCo]!=null));
		
	}
	private bool CubeTChain(int xCo,int yCo)
	{
		return (StageManager.GetInstance().BackgroundBlockTChain(xCo,yCo)
		        &&(_cubeData[xCo,yCo]!=null));
		
	}

	/// <summary>
	/// Landing callback for a cube reaching (xCo,yCo). In order, it resolves swap conflicts,
	/// records the cube, checks for a match, slides the cube further down if the cells below are
	/// free, advances swap accounting, and finally scans the board for any possible move.
	/// </summary>
	public void CubeAtPosition(int xCo,int yCo,int type,GameObject cube)
	{
		// The cell is still marked for a swap. Only the two swap cubes may settle here; any other
		// cube that arrives is pushed down one more level and the rest is skipped.
		if(_data[xCo,yCo]==GAME_CUBE_SWITCHING)
		{
			{
				GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
				if(cubeInstance.GetCOX()==_switchingCube1X && cubeInstance.GetCOY()==_switchingCube1Y
				   || cubeInstance.GetCOX()==_switchingCube2X && cubeInstance.GetCOY()==_switchingCube2Y)
					{
						//do nothing
						//otherwise,it will fall to top
					}
				else
				{
					 cubeInstance.FallOneLevel();
                    Debug.Log("KKKKKKKKKKKKKKKKKKKKKKKKKKKK at position fall one level");
					return;
				}
			}
		}
		else
		{
			// A swap cube landing on an unmarked cell can leave two cubes claiming one cell in
			// that column, so FixColum rebuilds the column.
			GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance.GetCOX()==_switchingCube1X && cubeInstance.GetCOY()==_switchingCube1Y
			   || cubeInstance.GetCOX()==_switchingCube2X && cubeInstance.GetCOY()==_switchingCube2Y)
			{
				//columns which has switching cube
				FixColum(yCo);
			}
		}
		_data[xCo,yCo] = type;
		_cubeData[xCo,yCo] = cube;

		{
			// Handles the slot at the cube's previous cell: it is emptied only when the object
			// recorded there reports a previous cell other than that one.
			GameCube cubeInstance = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			int prevXCo = cubeInstance.GetPrevX();
			int prevYCo = cubeInstance.GetPrevY();

			if(prevXCo>=0 && prevYCo>=0 
			   && null !=_cubeData[prevXCo,prevYCo])
			{
				//Just check it again,to make sure this cube has not been replaced by another one
				cubeInstance = _cubeData[prevXCo,prevYCo].GetComponent(typeof(GameCube)) as GameCube;//this cube may be replaced by another one
				if((prevXCo!=cubeInstance.GetPrevX())
				   ||(prevYCo!=cubeInstance.GetPrevY()))
				{
					_cubeData[prevXCo,prevYCo] = null;
				}
			}
		}

		// The match test comes first; a match prevents the slide below.
		bool destroied = CheckDisappear(xCo,yCo);

		// No match, and the cell below is open. The code counts the free run below (not wall or
		// chain, empty, and not targeted by another cube), drops this cube that many levels, and
		// makes the cubes above follow. Landing at x=5 with 4 and 3 free and 2 taken gives n=2.
		// The early return leaves swap accounting and the move scan to the next landing.
		if(!destroied &&xCo>0 
           && !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo)
           && !StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo)
           && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
           && !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
           && _data[xCo-1,yCo]==GAME_CUBE_NONE
		   &&!HaveCubeWithTarget(xCo-1,yCo))
		{
			GameCube cubeInstance;
			int n = 0;
			for(int i=xCo-1;i>=0;i--)
			{
                if (_data[i, yCo] == GAME_CUBE_NONE
                    && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockTChain(i, yCo)
				    && !HaveCubeWithTarget(i,yCo))
                {
                    n++;
                }
				else
				{
					break;
				}
			}
			
			cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
			cubeInstance.FallNLevel(n);
			_data[xCo,yCo] = GAME_CUBE_NONE;
			FallNLevel(xCo,yCo,n);		
			_moveCubeY = _moveCubeY = -1;

			return;
		}

		// Counts landings on the two swap cells, and a match on either sets _switchingPass. After
		// both landings, a pass ends the swap and a miss swaps the cubes back.
		if(_switching)
		{
			if((xCo==_switchingCube1X && yCo==_switchingCube1Y)
			   ||(xCo==_switchingCube2X && yCo==_switchingCube2Y))
			{
				if(destroied)
				{
					_switchingPass = true;
				}

				_switchingCount ++;
				if(_switchingCount >= 2)
				{
					if(_switchingPass)
					{
						_switching = false;
					}
					else
					{
						ReSwitch();
					}
				}
			}
		}


		// The cube is no longer spawned-and-falling, so it stops raising the spawn height.
		RemoveFalling(cube);

		// Runs after every landing that reaches this point. CheckIfCanSwitch reports true while
		// anything moves, so a rebuild only happens on a settled board with no move.
		if(false==CheckIfCanSwitch())
		{
			Debug.Log("There is no swich you can do. Should restart this game!!!");

			GameReinit();
		}
	}

	private bool CheckIfCanSwitchSingle(int xCo,int yCo,int type)
	{
		// Reports whether a cube of `type` placed at (xCo,yCo) would sit in a line of three or
		// more settled cubes on either axis. The cell's own contents are never read, which is why
		// CheckIfCanSwitch first overwrites the origin cell. Off-board cells give false.
		int sameType;
		bool switchable = false;

		if(xCo<0 || xCo>=row)
		{
			return switchable;
		}
		if(yCo<0 || yCo>=colum)
		{
			return switchable;
		}

		//Check horizontal
		{
			sameType = 1;
			for(int i=xCo-1;i>=0;i--)
			{
				if(IsCubeOfType(i,yCo,type))
				{
					sameType++;
				}
				else
				{
					i=-1;
					break;
				}
			}
			
			for(int i=xCo+1;i<row;i++)
			{
				if(IsCubeOfType(i,yCo,type))
				{
					sameType++;
				}
				else
				{
					i=10;
					break;
				}
			}
			
			if(sameType>=3)
			{
				switchable = true;
			}
		}
		//Check vertical
		{
			sameType = 1;
			for(int i=yCo-1;i>=0;i--)
			{
				if(IsCubeOfType(xCo,i,type))
				{
					sameType++;
				}
				else
				{
					i=-1;
					break;
				}
			}
			
			for(int i=yCo+1;i<colum;i++)
			{
				if(IsCubeOfType(xCo,i,type))
				{
					sameType++;
				}
				else
				{
					i=10;
					break;
				}
			}
			if(sameType>=3)
			{
				switchable = true;

			}
		}

		return switchable;
	}

	/// <summary>
	/// True when any cube in allCubes, moving or not, has this cell as its target. The slide code
	/// uses it to avoid moving into a cell another cube is already headed for.
	/// </summary>
	private bool HaveCubeWithTarget(int xCo,int yCo)
	{
		GameCube cube;
		foreach(GameObject c in allCubes)
		{
			cube = c.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.GetCOX()==xCo && cube.GetCOY() == yCo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True while any cube is moving, destroying or falling. Drags, clicks and the move scan wait
	/// on it.
	/// </summary>
	private bool HaveMovingCubes()
	{
		GameCube cube;
		foreach(GameObject c in allCubes)
		{
			cube= c.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.IsMoving() ||cube.IsDestroying() || cube.IsFalling())
			{
				return true;
			}
		}
		return false;
	}

	private void StoreHint(int x,int y,int direction)
	{
		hintX = x;
		hintY = y;
		hintDirection = direction;
	}

	/// <summary>
	/// Decides whether any move exists and stores a hint for the first one found, visiting cells
	/// with x outer and y inner. For each of the four neighbours, the neighbour's type is written
	/// into the cell so it holds what a swap would leave there, and the cell's own type is then
	/// tested at the neighbour. Sliding into an empty neighbour also counts, in every direction
	/// except toward higher x. _data[i,j] is restored between directions and before each return.
	/// </summary>
	private bool CheckIfCanSwitch()
	{
		// A swap in progress counts as having a move.
		if(_switching)
		{
			return true;
		}

		for(int i=0;i<row;i++)
		{
			for(int j=0;j<colum;j++)
			{
				// Nothing is judged while cubes move. The check repeats for each cell, so movement
				// that starts during the scan also returns true.
				if(HaveMovingCubes())
				{
					return true;
				}
				if(StageManager.GetInstance().BackgroundBlockChain(i,j)
					||StageManager.GetInstance().BackgroundBlockDChain(i,j)
				   ||StageManager.GetInstance().BackgroundBlockTChain(i,j)
				   	||StageManager.GetInstance().BackgroundBlockWall(i,j))
				{
					continue;
				}


                // Outside init, empty cells are skipped; during init they are tested, because
                // cubes are still being placed.
                if(GAME_STATE_INIT!=_gameState && _data[i, j] == GAME_CUBE_NONE)
                {
					//empty spot,don't care
					continue;
				}

				int tmp = _data[i,j];
				//left
				{
					// On the bottom row there is no lower neighbour, so the cell keeps its own
					// type and the single check at x=-1 returns false.
					if(i>=1)
					{
						_data[i,j] = _data[i-1,j];
					}
					// Chained and wall neighbours are never swap partners, so they never produce a
					// hint.
					if(!StageManager.GetInstance().BackgroundBlockChain(i-1,j)
						&& !StageManager.GetInstance().BackgroundBlockDChain(i-1,j)
						&& !StageManager.GetInstance().BackgroundBlockTChain(i-1,j)
					   && !StageManager.GetInstance().BackgroundBlockWall(i-1,j)
					   && CheckIfCanSwitchSingle(i-1,j,tmp))
					{
						_data[i,j] = tmp;
						
						// A move to lower x is stored as DOWN, matching NotifyCubeDragged, where
						// DOWN targets x-1. UP, LEFT and RIGHT map to x+1, y-1 and y+1 in the same
						// way.
						StoreHint(i,j,HINT_DRECTION_DOWN);
						return true;
					}

					// An empty, non-wall neighbour at lower x counts as a slide move.
					if(i>=1 && _data[i-1,j] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i-1,j))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_DOWN);
						return true;
					}

				}
				_data[i,j] = tmp;
				//right
				{
					if(i<(row-1))
					{
						_data[i,j] = _data[i+1,j];
					}
					if(!StageManager.GetInstance().BackgroundBlockChain(i+1,j)
						&& !StageManager.GetInstance().BackgroundBlockDChain(i+1,j)
						&& !StageManager.GetInstance().BackgroundBlockTChain(i+1,j)
					   && !StageManager.GetInstance().BackgroundBlockWall(i+1,j)
					    && CheckIfCanSwitchSingle(i+1,j,tmp))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_UP);
						return true;
					}
				}
				_data[i,j] = tmp;
				//up
				{
					if(j>=1)
					{
						_data[i,j] = _data[i,j-1];
					}
					if(!StageManager.GetInstance().BackgroundBlockChain(i,j-1)
						&& !StageManager.GetInstance().BackgroundBlockDChain(i,j-1)
						&& !StageManager.GetInstance().BackgroundBlockTChain(i,j-1)
					   &&!StageManager.GetInstance().BackgroundBlockWall(i,j-1)
					    && CheckIfCanSwitchSingle(i,j-1,tmp))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_LEFT);
						return true;
					}
					if(j>=1 && _data[i,j-1] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i,j-1))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_LEFT);
						return true;
					}
				}
				_data[i,j] = tmp;
				//down
				{
					if(j<(colum-1))
					{
						_data[i,j] = _data[i,j+1];
					}
					if(!StageManager.GetInstance().BackgroundBlockChain(i,j+1)
						&& !StageManager.GetInstance().BackgroundBlockDChain(i,j+1)
						&& !StageManager.GetInstance().BackgroundBlockTChain(i,j+1)
					   &&!StageManager.GetInstance().BackgroundBlockWall(i,j+1)
					   && CheckIfCanSwitchSingle(i,j+1,tmp))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_RIGHT);
						return true;
					}
					if(j<(colum-1) && _data[i,j+1] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i,j+1))
					{
						_data[i,j] = tmp;
						
						StoreHint(i,j,HINT_DRECTION_RIGHT);
						return true;
					}
				}
				_data[i,j] = tmp;

			}
		}

		return false;
	}

	/// <summary>
	/// Logs _data and _cubeData for every x of one column.
	/// </summary>
	void DebugColum(int c)
	{
		for(int i=0;i<row;i++)
		{
			Debug.Log("_data["+i+","+c+"]="+_data[i,c]);
			Debug.Log("_cubeData["+i+","+c+"]="+_cubeData[i,c]);
		}
	}

	public void NotifyCubeNChained(int xCo,int yCo,int type,GameObject cube)
	{
		// While other cubes still move, a free cell below makes this cube drop the free run below,
		// as CubeAtPosition does; otherwise CubeAtPosition handles it. When nothing moves, the
		// cell is also recorded as the last move target before CubeAtPosition runs.
		if(HaveMovingCubes())
		{
			//check left first
			if(xCo>0 
				&& !StageManager.GetInstance().BackgroundBlockWall(xCo-1,yCo)
	           && !StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo)
	           && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
	           && !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
               && _data[xCo - 1, yCo] == GAME_CUBE_NONE
			   &&!HaveCubeWithTarget(xCo,yCo))
			{
				GameCube cubeInstance;
				int n = 0;
                for (int i = xCo - 1; i >= 0; i--)
                {
                    if (_data[i, yCo] == GAME_CUBE_NONE
                        && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                        && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                        && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                        && !StageManager.GetInstance().BackgroundBlockTChain(i, yCo)
                        && !HaveCubeWithTarget(i, yCo))
                    {
                        n++;
                    }
					else
					{
						break;
					}
				}
				
				cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
				cubeInstance.FallNLevel(n);
				_data[xCo,yCo] = GAME_CUBE_NONE;
				FallNLevel(xCo,yCo,n);		
			}
			else
			{
				CubeAtPosition(xCo,yCo,type,cube);
			}

		}
		else
		{
            
            _moveCubeX = xCo;
			_moveCubeY = yCo;
			CubeAtPosition(xCo,yCo,type,cube);
            
		}

	}

    

	/// <summary>
	/// Drag handler for a cube at (xCo,yCo). It ignores drags while a result is pending, cubes
	/// move, a swap runs, or the source is destroying or chained. The target is offset from the
	/// pressed cell: LEFT and RIGHT change y by one, DOWN and UP change x by one. An empty non-wall
	/// target takes the cube in a slide; otherwise the two cubes swap if the target holds a
	/// settled, unchained cube.
	/// </summary>
	public void NotifyCubeDragged(int xCo,int yCo,int direction,GameObject cube)
	{
		int tx = _pressedCubeX;
		int ty = _pressedCubeY;

		if(_pendingGameLose ||_pendingGameVictory ||_gamePendingV)
		{
			return;
		}

		if(HaveMovingCubes())
		{
			return;
		}
		if(ISDestroying(xCo,yCo))
		{
            Debug.Log("cube destroying");
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockChain(xCo,yCo))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockDChain(xCo,yCo))
		{
			return;
		}
		if(StageManager.GetInstance().BackgroundBlockTChain(xCo,yCo))
		{
			return;
		}	
		
		if(_switching)
		{
            Debug.Log("cube switching");
			return;
		}


		switch(direction)
		{
		case GameCube.TOUCH_DIRECTION_NONE:
			return;
		case GameCube.TOUCH_DIRECTION_LEFT:
			ty = _pressedCubeY-1;
			break;
		case GameCube.TOUCH_DIRECTION_RIGHT:
			ty = _pressedCubeY+1;
			break;
		case GameCube.TOUCH_DIRECTION_DOWN:
			tx = _pressedCubeX-1;
			break;
		case GameCube.TOUCH_DIRECTION_UP:
			tx = _pressedCubeX+1;
			break;
		}	

		// Drags that point off the board are dropped.
		if(tx<0 || tx>=row)
		{
            Debug.Log("tx<0 || tx>=row");
			return;
		}
		if(ty<0 || ty>=colum)
		{
            Debug.Log("ty<0 || ty>=colum");
			return;
		}

        
		// Slide: the cube takes the empty cell and its own cell is cleared at once, so the column
		// above can fall into it.
		if(_data[tx,ty]==GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(tx,ty))
		{
			GameCube cubeInstance;

				cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
				cubeInstance.SetGameCoordinate(tx,ty);				 
				cubeInstance.StartMove(1f);
				
				_data[xCo,yCo] = GAME_CUBE_NONE;
				_cubeData[xCo,yCo] = null;

			// After a slide toward higher x, FallOneLevel is not called for the vacated cell.
			if(direction!=GameCube.TOUCH_DIRECTION_UP)
			{
				if(_data[xCo,yCo]==GAME_CUBE_DESTROYING)
				{
					_data[xCo,yCo] = GAME_CUBE_NONE;
				}
				FallOneLevel(xCo,yCo);
			}
			
			_moveCubeFlag = true;
			_moveCubeX = tx;
			_moveCubeY = ty;
		}
		else
		{
			// A negative value is a swap or destroy marker, so no swap starts with that cell.
			if(_data[tx,ty]<0)
			{
                Debug.Log("_data[tx,ty]==null");
				return;
			}
			if(_cubeData[tx,ty]==null)
			{
                Debug.Log("_cubeData[tx,ty]==null");
                
				return;
			}

			if(StageManager.GetInstance().BackgroundBlockChain(tx,ty))
			{
				//don't switch with chains!!!
				return;
			}

			if(StageManager.GetInstance().BackgroundBlockDChain(tx,ty))
			{
				//don't switch with chains!!!
				return;
			}

			if(StageManager.GetInstance().BackgroundBlockTChain(tx,ty))
			{
				//don't switch with chains!!!
				return;
			}

            {
                // Re-records the dragged cube at its own cell, so Switch, which reads the pressed
                // cell's slot, finds it there.
                GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
                _data[xCo, yCo] = cubeInstance.GetCubeType();
                _cubeData[xCo, yCo] = cube;
            }
            
			if(ISDestroying(tx,ty))
			{
                Debug.Log("target destroying");
                return;
			}
			_draggedCubeX = xCo;
			_draggedCubeY = yCo;
			Switch(tx,ty);
		}
	}

	/// <summary>
	/// A wall or the last ice layer broke. The cell becomes empty in _data, (lastX,lastY) becomes
	/// blank in the stage and its tile shows the blank sprite, and the cubes above fall into the
	/// gap.
	/// </summary>
	public void NotifyWallDestroyed(int xCo,int yCo,int lastX,int lastY)
	{
		_data[xCo,yCo] = GAME_CUBE_NONE;
		StageManager.GetInstance().SetBackgroundBlank(lastX,lastY);
		if(_backgroundBlock[lastX,lastY]!=null)
		{
			UISprite cubeBackgroundSp = _backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();				
		}

		if(xCo>0 
            && !StageManager.GetInstance().BackgroundBlockWall(xCo - 1, yCo)
           && !StageManager.GetInstance().BackgroundBlockChain(xCo-1,yCo)
           && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1,yCo)
           && !StageManager.GetInstance().BackgroundBlockTChain(xCo-1,yCo)
           && _data[xCo-1,yCo]==GAME_CUBE_NONE
		  &&!HaveCubeWithTarget(xCo,yCo))
		{
            // n counts the free cells below the broken wall, and the cubes above fall n+1 levels,
            // the extra one for the wall cell itself. With the wall at 4, cells 3 and 2 free and 1
            // taken, n=2 and the cube at 5 lands at 2.
            int n = 0;
            for (int i = xCo - 1; i >= 0; i--)
            {
                if (_data[i, yCo] == GAME_CUBE_NONE
                    && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockChain(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
                    && !StageManager.GetInstance().BackgroundBlockTChain(i, yCo)
                    && !HaveCubeWithTarget(i, yCo))
                    {
                        n++;
                    }
                else
                {
                    break;
                }
            }

            Debug.Log("NotifyCubeNChained  fall n level  2   N="+n+",["+xCo+","+yCo+"]");
            _data[xCo, yCo] = GAME_CUBE_NONE;
            FallNLevel(xCo, yCo,n+1);		
		}
		else
		{
			// With nothing free below, only the wall cell is filled.
			FallOneLevel(xCo,yCo);
		}
	}
	/**
	 * \brief Destroy a cube on col row,and fall cubes to fit this place
	 */
	public void NotifyCubeDestroyed(int xCo,int yCo,GameObject cube,int lastX,int lastY,bool checkWall=true)
	{
			// A destroyed cube turns its background cell gold. A cell the stage marks BLANK_W
			// becomes the other gold kind with its own sprite; any other becomes plain gold. The
			// cube leaves allCubes, the column above falls one level into the cell, and with
			// checkWall the four neighbours each take one hit from CheckDestroyTypeWall.
			_data[xCo,yCo] = GAME_CUBE_NONE;

			if(StageManager.GetInstance().BackgroundBlockBLANK_W(lastX,lastY))
			{
				StageManager.GetInstance().SetBackgroundGoldH(lastX,lastY);		
				if(_backgroundBlock[lastX,lastY]!=null)
				{
					UISprite cubeBackgroundSp = _backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
					if(SJQMode)
					{
						cubeBackgroundSp.spriteName = "cubeBackground2";
					}
					else
					{
						cubeBackgroundSp.spriteName = "cubeBackground";
					}
					cubeBackgroundSp.alpha = 1.0f;
					cubeBackgroundSp.MarkAsChanged();				
				}
			}
			else
			{
				StageManager.GetInstance().SetBackgroundGold(lastX,lastY);		
				if(_backgroundBlock[lastX,lastY]!=null)
				{
					UISprite cubeBackgroundSp = _backgroundBlock[lastX,lastY].GetComponent(typeof(UISprite)) as UISprite;
					if(SJQMode)
					{
						cubeBackgroundSp.spriteName = "cubeBackground1";
					}
					else
					{
						cubeBackgroundSp.spriteName = "cubeBackground";
					}

					cubeBackgroundSp.alpha = 1.0f;
					cubeBackgroundSp.MarkAsChanged();				
				}
			}

		allCubes.Remove(cube);

		FallOneLevel(xCo,yCo);
		if(checkWall)
		{
			CheckDestroyTypeWall(xCo-1,yCo);
			CheckDestroyTypeWall(xCo+1,yCo);
			CheckDestroyTypeWall(xCo,yCo-1);
			CheckDestroyTypeWall(xCo,yCo+1);
		}
	}

	public void DestroyBackgroundChui(int xCo,int yCo)
	{
	}

	/// <summary>
	/// One hit on a cell. A blank cell turns gold; ice steps down one layer from 5 to 1 and then to
	/// blank; wall 2 steps to wall 1 and wall 1 to blank. Reaching blank from ice 1 or wall 1 also
	/// calls NotifyWallDestroyed so the column refills. Each step plays a sound, and ice and wall
	/// steps spawn an effect 0.1 in front of the tile.
	/// </summary>
	public void DestroyWallByChui(int xCo,int yCo)
	{
		if(xCo<0 || xCo>=row)
		{
			return;
		}
		if(yCo<0 || yCo>=colum)
		{
			return;
		}

		if(StageManager.GetInstance().BackgroundBlockBlank(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundGold(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground1";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();		
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_FALL_GROUND, 100, 3);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce5(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce4(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce4";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce4(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce3(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce3";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();		
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);

		}
		else if(StageManager.GetInstance().BackgroundBlockIce3(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce2(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce2";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();		
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce1(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce1";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();		
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}
		else if(StageManager.GetInstance().BackgroundBlockWall2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground7";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyWallEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockWall1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();		
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);

			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyWallEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}
	}
	/**
	* Check if Wall destroied by a cube,few cubes break a wall in a time
	 */
	private void CheckDestroyTypeWall(int xCo,int yCo)
	{
		// Same one-step ladder as DestroyWallByChui, without the blank-to-gold step, applied to a
		// neighbour of a destroyed cube. Each call removes one layer, so two cubes cleared next to
		// the same ice take off two. Off-board cells are ignored.
		if(xCo<0 || xCo>=row)
		{
			return;
		}
		if(yCo<0 || yCo>=colum)
		{
			return;
		}

		if(StageManager.GetInstance().BackgroundBlockIce5(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce4(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce4";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce4(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce3(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce3";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce3(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce2(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce2";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundIce1(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeTerrainIce1";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockIce1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();			
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ICE, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyIceEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}
		else if(StageManager.GetInstance().BackgroundBlockWall2(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground7";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();	
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyWallEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
		}
		else if(StageManager.GetInstance().BackgroundBlockWall1(xCo,yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo,yCo);		
			UISprite cubeBackgroundSp = _backgroundBlock[xCo,yCo].GetComponent(typeof(UISprite)) as UISprite;
			cubeBackgroundSp.spriteName = "cubeBackground";
			cubeBackgroundSp.alpha = 1.0f;
			cubeBackgroundSp.MarkAsChanged();
			//sound effects
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);
			
			GameObject fireEffectObj = (GameObject)Object.Instantiate(DestroyWallEffectPrefab);
			fireEffectObj.transform.position = new Vector3(cubeBackgroundSp.transform.position.x,cubeBackgroundSp.transform.position.y,cubeBackgroundSp.transform.position.z-0.1f);
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}
	}

	/// <summary>
	/// Empties a slot whose cube now targets a different cell; falling cubes are left alone.
	/// </summary>
	private void UpdateCubeObject(int xCo,int yCo)
	{
		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube cubeInstance = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance.IsFalling())
			{
				//this cube is falling,don't touch it
				return;
			}
			if((xCo!=cubeInstance.GetCOX())
			   ||(yCo!=cubeInstance.GetCOY()))
			{
				_cubeData[xCo,yCo] = null;
			}
		}
	}
	/**
	 * \brief When cube falls ,this function could be invoked for ensuring that the cube has leaved from here
	 */
	public void NotifyFalling(int xCo,int yCo,GameObject cube)
	{
		// Called as a cube leaves a cell. Only the object slot is emptied; _data is left for the
		// landing and fall code to update.
		if(xCo<0 || xCo>=row)
		{
			return;
		}
		if(yCo<0 || yCo>=colum)
		{
			return;
		}
		_cubeData[xCo,yCo] = null;
	}

	/// <summary>
	/// Marks the cell so ISDestroying and the drag checks treat it as busy.
	/// </summary>
	public void NotifyDestroying(int xCo,int yCo,GameObject cube)
	{
		_data[xCo,yCo] = GAME_CUBE_DESTROYING;
	}

	/// <summary>
	/// Defers a spawn in column colum to the queue that Update drains.
	/// </summary>
	private void birthOneCube(int colum)
	{
		birthQueue.Enqueue(colum);
	}

	private void birthOneCubeDo(int colum)
	{
        GameObject birthObj;
        GameCube cubeInstance;
        int cubeNewType;

        // lastBackup counts blocked cells (wall or any chain) from the top of the column down, and
        // the new cube targets the first open cell below them. With row 8 and one wall at the top,
        // it targets x=6.
        int lastBackup = 0;
		for(int i=row-1;i>=0;i--)
		{
			if(StageManager.GetInstance().BackgroundBlockWall(i,colum)
				|| StageManager.GetInstance().BackgroundBlockChain(i,colum)
				|| StageManager.GetInstance().BackgroundBlockDChain(i,colum)
				|| StageManager.GetInstance().BackgroundBlockTChain(i,colum))
			{
				lastBackup ++;
			}
			else
			{
				break;
			}
		}

		// A cube is spawned only while allCubes holds fewer than row*colum plus the stage's
		// WallBlockNum entries.
		if(allCubes.Count<(row*colum+StageManager.GetInstance().WallBlockNum))
		{
				cubeNewType = GenerateRandomType();

				birthObj = (GameObject)Object.Instantiate(cubePrefab);
				birthObj.transform.parent = _gamePanel.transform;
				birthObj.transform.localScale = new Vector3(1f,1f,1f);
				// Starts at the column centre and at BIRTH_PLACE_OFFSET plus one tileWidth per
				// cube already falling. With 3 falling and 80-unit tiles, it starts at y=1040.
				birthObj.transform.localPosition = new Vector3((colum+1)*tileWidth - tileWidth/2f, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);

				cubeInstance = birthObj.GetComponent(typeof(GameCube)) as GameCube;
				Debug.Log("Birth one cube fall N levels N="+lastBackup);
				cubeInstance.SetGameCoordinate(row-1-lastBackup,colum);
				cubeInstance.StartMove(1f);
				
				cubeInstance.SetCubeType(cubeNewType);	

			AddFalling(birthObj);
			allCubes.Add(birthObj);
		}
	}

	private void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}

	private void RemoveFalling(GameObject obj)
	{
		if(fallingCubes.Contains(obj))
		{
			fallingCubes.Remove(obj);
		}
	}
	/**
	 * \brief Fall n level for cube
	 */
	public void FallNLevel(int xCo,int yCo,int N)
	{
		// Scans the column upward from xCo. The first wall or chain cell sets blockedXCo, and any
		// open cell above it sets haveCubeFurther.
		bool placeBlocked = false;
		bool haveCubeFurther = false;
		GameCube cube;
		int blockedXCo=0;

		for(int i=xCo;i<row;i++)
		{
			if(placeBlocked)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					continue;
				}

				haveCubeFurther = true;
			}
			else
			{
				
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					placeBlocked = true;
					blockedXCo = i;
				}	
			}
		}
		//every cube upper then this one should fall down
		foreach(GameObject c in allCubes)
		{
			cube = c.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.GetCOY() == yCo && cube.GetCOX()>xCo)
			{
				if(placeBlocked)
				{
					//do not fall over this wall!
					if(cube.GetCOX()<=blockedXCo 
					   && false==StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(),cube.GetCOY())
					   && false==StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(),cube.GetCOY())
					   && false==StageManager.GetInstance().BackgroundBlockTChain(cube.GetCOX(),cube.GetCOY()))
					{
						_data[cube.GetCOX(),cube.GetCOY()] = GAME_CUBE_NONE;
						cube.FallNLevel(N);
					}
				}
				else
				{
					_data[cube.GetCOX(),cube.GetCOY()] = GAME_CUBE_NONE;
					cube.FallNLevel(N);
				}
			}
		}

		// New cubes are spawned only when no open cell lies above a blocker, that is when the
		// column has no blocker or its blockers reach the top.
		if(!haveCubeFurther)
		{
			GameObject birthObj;
			GameCube cubeInstance;
			int cubeNewType;
			int lastBackup = 0;

			for(int i=row-1;i>=0;i--)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
					|| StageManager.GetInstance().BackgroundBlockChain(i,yCo)
					|| StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
					|| StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					lastBackup ++;
				}
				else
				{
					break;
				}
			}

			// N cubes are stacked downward below the top blocked cells, each under the live-cube
			// cap. With row 8, no blocked top cells and N=2, the first targets x=6 and the second
			// x=7.
			for(int n=0;n<N;n++)
			{
				if(allCubes.Count<(row*colum+StageManager.GetInstance().WallBlockNum))
				{
					cubeNewType = GenerateRandomType();
					
					birthObj = (GameObject)Object.Instantiate(cubePrefab);
					
					birthObj.transform.parent = _gamePanel.transform;
					birthObj.transform.localScale = new Vector3(1f,1f,1f);
					birthObj.transform.localPosition = new Vector3((yCo+1)*tileWidth - tileWidth/2f, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);
					
					cubeInstance = birthObj.GetComponent(typeof(GameCube)) as GameCube;
					cubeInstance.SetGameCoordinate(row-1-lastBackup-(N-n-1),yCo);
					
					cubeInstance.StartMove(1f);
					
					cubeInstance.SetCubeType(cubeNewType);
					
					AddFalling(birthObj);
					allCubes.Add(birthObj);
				}
			}
		}
		
	}
	/**
	 * \brief Fall one level for a cube
	 */
	public void FallOneLevel(int xCo,int yCo)
	{
		// Same as FallNLevel for a single level, spawning at most one cube.
		bool placeBlocked = false;
		bool haveCubeFurther = false;
		GameCube cube;
		int blockedXCo=0;
		
		for(int i=xCo;i<row;i++)
		{
			if(placeBlocked)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					continue;
				}
				
				haveCubeFurther = true;
			}
			else
			{
				
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockDChain(i,yCo)
				   || StageManager.GetInstance().BackgroundBlockTChain(i,yCo))
				{
					placeBlocked = true;
					blockedXCo = i;
				}	
				else if(_data[i,yCo]>=GAME_CUBE_TYPE1 && _data[i,yCo]<=_cubeTypeCount && _cubeData[i,yCo]!=null)
				{
				}
			}
		}
		//every cube upper then this one should fall down
		foreach(GameObject c in allCubes)
		{
			cube = c.GetComponent(typeof(GameCube)) as GameCube;
			if(cube.GetCOY() == yCo && cube.GetCOX()>xCo)
			{
				if(placeBlocked)
				{
					//do not fall over this wall!
					if(cube.GetCOX()<=blockedXCo 
					   && false==StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(),cube.GetCOY())
					   && false==StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(),cube.GetCOY())
					   && false==StageManager.GetInstance().BackgroundBlockTChain(cube.GetCOX(),cube.GetCOY()))
					{
						_data[cube.GetCOX(),cube.GetCOY()] = GAME_CUBE_NONE;
						cube.FallOneLevel();
					}
				}
				else
				{
					_data[cube.GetCOX(),cube.GetCOY()] = GAME_CUBE_NONE;
					cube.FallOneLevel();
				}
			}
		}

		if(!haveCubeFurther)
		{
			GameObject birthObj;
			GameCube cubeInstance;
			int cubeNewType;
			int lastBackup = 0;
			// Here a chain cell counts as blocked at the top only when a cube is recorded on it,
			// unlike FallNLevel and birthOneCubeDo.
			for(int i=row-1;i>=0;i--)
			{
				if(StageManager.GetInstance().BackgroundBlockWall(i,yCo) ||CubeChain(i,yCo) ||CubeDChain(i,yCo) ||CubeTChain(i,yCo))
				{
					lastBackup ++;
				}
				else
				{
					break;
				}
			}

            if (allCubes.Count < (row * colum + StageManager.GetInstance().WallBlockNum))
            {
                cubeNewType = GenerateRandomType();

                birthObj = (GameObject)Object.Instantiate(cubePrefab);

                birthObj.transform.parent = _gamePanel.transform;
                birthObj.transform.localScale = new Vector3(1f, 1f, 1f);
                birthObj.transform.localPosition = new Vector3((yCo + 1) * tileWidth - tileWidth / 2f, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);

                cubeInstance = birthObj.GetComponent(typeof(GameCube)) as GameCube;
                cubeInstance.SetGameCoordinate(row - 1 - lastBackup, yCo);

                cubeInstance.StartMove(1f);

                cubeInstance.SetCubeType(cubeNewType);
                AddFalling(birthObj);
                allCubes.Add(birthObj);
            }
		}
	}

	/// <summary>
	/// Shows the hint stored by the last successful CheckIfCanSwitch.
	/// </summary>
	public void Hint()
	{
		GameHint.GetInstance().Show(hintX,hintY,hintDirection);
	}

	/// <summary>
	/// True when a cube is recorded at the cell and is not moving; off-board cells give false.
	/// </summary>
	public bool ISStatic(int xCo,int yCo)
	{
		if(xCo<0 || xCo>=row)
		{
			return false;
		}
		if(yCo<0 || yCo>=colum)
		{
			return false;
		}

		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube cubeInstance = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(false == cubeInstance.IsMoving())
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Busy if the recorded cube reports destroying or the cell carries the destroy marker, so a
	/// cell can still count as destroying after its slot was cleared.
	/// </summary>
	public bool ISDestroying(int xCo,int yCo)
	{

		if(xCo<0 || xCo>=row)
		{
			return false;
		}
		if(yCo<0 || yCo>=colum)
		{
			return false;
		}


		if(_cubeData[xCo,yCo]!=null)
		{
			GameCube cubeInstance = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance.IsDestroying())
			{
				return true;
			}
		}

		return _data[xCo,yCo] == GAME_CUBE_DESTROYING;
	}

	/// <summary>
	/// A second call while already paused moves the stamp forward, so on resume only the time since
	/// the last call is refunded.
	/// </summary>
	public void GamePause()
	{
		_gamePause = true;

		backupPauseTime = System.DateTime.Now;
	}

	/// <summary>
	/// Example: after a 12.5-second pause the baseline moves 12.5 seconds later, and elapsed time
	/// resumes where it stopped. When not paused, only the flag is cleared.
	/// </summary>
	public void GameResume()
	{
		if(_gamePause)
		{
			System.DateTime currentPauseTime = System.DateTime.Now;
			_gameStartTime = _gameStartTime.AddMilliseconds(currentPauseTime.Subtract(backupPauseTime).TotalMilliseconds);
		}
		_gamePause = false;
	}

	public bool IsGamePause()
	{
		return _gamePause;
	}

	/// <summary>
	/// Ends the round. The clock stops and every cube and the background are destroyed, but the
	/// grids and lists stay until the next InitCubeData.
	/// </summary>
	public void GameDestroy()
	{
		_gamePause = false;
		_gamePlaying = false;

		//remove cubes
		int childrenCount = _gamePanel.transform.childCount;
		for(int i=0;i<childrenCount;i++)
		{
			GameObject cube = _gamePanel.transform.GetChild(i).gameObject;
			if(cube==null)
			{
				continue;
			}
			GameCube cubeInstance = cube.GetComponent(typeof(GameCube)) as GameCube;
			if(cubeInstance!=null)
			{
				cubeInstance.DestroyMeIm();
			}

		}

		if(_cubeBackground!=null)
		{
			Destroy(_cubeBackground);
		}

		DestroyGameBackground();
	}

	public void GameDestroyDelay(int frames)
	{
	}
	
	/// <summary>
	/// Damage in 12..17.
	/// </summary>
	public int GetCubeDamage()
	{
		return Random.Range(CUBE_DAMAGE-3,CUBE_DAMAGE+3);
	}

	/// <summary>
	/// Purchase callback keyed by a result string. Coin packs add the coins named in their string,
	/// ad removal disables ads, and the minute results set the flags GameStart reads to lengthen
	/// rounds. Each recognised result shows a message, clears IAPConnection's Purchasing flag and,
	/// for purchases, makes analytics calls. An unrecognised string changes nothing, and a null
	/// result throws on Equals.
	/// </summary>
	public void PurchaseCorns(string result)
	{
		Debug.Log("PurchaseCorns   callback result="+result);
		if(result.Equals("2000C"))
		{
			UserManager.GetInstance().AddCorns(2000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;

			Umeng.GA.Pay(1.0,Umeng.GA.PaySource.AppStore,2000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(1);
		}
		else if(result.Equals("5000C"))
		{
			UserManager.GetInstance().AddCorns(5000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(2.0,Umeng.GA.PaySource.AppStore,5000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(2);
		}
		else if(result.Equals("12000C"))
		{
			UserManager.GetInstance().AddCorns(12000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(4.0,Umeng.GA.PaySource.AppStore,12000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(4);
		}
		else if(result.Equals("21000C"))
		{
			UserManager.GetInstance().AddCorns(21000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(6.0,Umeng.GA.PaySource.AppStore,21000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(6);
		}
		else if(result.Equals("32000C"))
		{
			UserManager.GetInstance().AddCorns(32000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(8.0,Umeng.GA.PaySource.AppStore,32000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(8);
		}
		else if(result.Equals("45000C"))
		{
			UserManager.GetInstance().AddCorns(45000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(10.0,Umeng.GA.PaySource.AppStore,45000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(10);
		}
		else if(result.Equals("99999C"))
		{
			UserManager.GetInstance().AddCorns(99999);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			
			Umeng.GA.Pay(18.0,Umeng.GA.PaySource.AppStore,99999.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(18);
		}
		else if(result.Equals("IADRemove"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			AdBannerManager.GetInstance().DisableAd();
			
			Umeng.GA.Pay(1.0,Umeng.GA.PaySource.AppStore,2000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(1);
		}
		else if(result.Equals("2MIN"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus2Min = true;
			
			Umeng.GA.Pay(2.0,Umeng.GA.PaySource.AppStore,2000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(2);
		}
		else if(result.Equals("5MIN"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
			
			Umeng.GA.Pay(4.0,Umeng.GA.PaySource.AppStore,2000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(4);
		}
		else if(result.Equals("FULL"))
		{
			// The full bundle sets only the 5-minute flag, not the 2-minute one, and also disables
			// ads and adds 99999 coins.
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
			AdBannerManager.GetInstance().DisableAd();
			UserManager.GetInstance().AddCorns(99999);
			
			Umeng.GA.Pay(24.0,Umeng.GA.PaySource.AppStore,125000.0);
			FireBaseManager.GetInstance().AnalyticsPurchaseFinish(24);
		}
		else if(result.Equals("FAIL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase failed!");
			IAPConnection.GetInstance().Purchasing = false;
		}
		else if(result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed!");
			IAPConnection.GetInstance().Purchasing = false;
		}
		else if(result.Equals("RESTORE-I"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			AdBannerManager.GetInstance().DisableAd();
		}
		else if(result.Equals("RESTORE-2M"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus2Min = true;
		}
		else if(result.Equals("RESTORE-MM"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
		}
		else if(result.Equals("RESTORE-FULL"))
		{
			// Restoring the bundle brings back the 5-minute flag and ad removal but adds no coins.
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
			AdBannerManager.GetInstance().DisableAd();
		}
	}
	
	private bool chuiMode = false;

	/// <summary>
	/// Turning the mode off parks the ChuiScript object at y=2000 and resets ChuiX and ChuiY to -1.
	/// </summary>
	public bool ChuiMode
	{
		get
		{
			return chuiMode;
		}
		set
		{
			chuiMode = value;
			if(!chuiMode)
			{
				ChuiScript.GetInstance().transform.localPosition = new Vector3(0,2000,-2);//outside original one,from "down" to "up"
				chuiX = chuiY = -1;
			}
		}
	}

	/// <summary>
	/// -1 means no cell.
	/// </summary>
	private int chuiX = -1;
	private int chuiY = -1;
	
	public int ChuiX
	{
		get{return chuiX;}
		set{chuiX=value;}

	}

	public int ChuiY
	{
		get{return chuiY;}
		set{chuiY=value;}		
	}

	/// <summary>
	/// Chain counter: a match during a swap resets it to 1, and each later cascade match adds one.
	/// GetMagicFactor plays the matching combo sound.
	/// </summary>
	private int magicFactor = 1;
}
