/*
 * Drives one jewel on the board. It keeps the jewel's grid coordinates and type, and each frame
 * slides it toward the local position that GameEngine gives for that cell, speeding up as it goes.
 * Destruction is a timed countdown with a shake; a chain overlay on the cell can absorb it, and
 * otherwise the removal is reported to GameEngine. A release after a touch becomes one of four
 * drag directions, unless Chui mode is on; in that mode one release selects the cell and a second
 * release on the same cell destroys at once. Falls wait a few frames before the move starts.
 */
using UnityEngine;
using System;

public class GameCube : MonoBehaviour {

    public GameObject DestroyEffectRed;
    public GameObject DestroyEffectBlue;
    public GameObject DestroyEffectYellow;
    public GameObject DestroyEffectGreen;
    public GameObject DestroyEffectOri;
    public GameObject DestroyEffectPurple;
    public GameObject DestroyingEffectPrefab;
    public GameObject DestroyRockPrefab;
    
    /// <summary>
    /// Grid coordinates fed to GameEngine.GetCubePosition; falling lowers _xCo. Update does nothing
    /// while either is negative.
    /// </summary>
    private int _xCo, _yCo;
    /// <summary>
    /// Cell where the cube last came to rest, -1 until its first arrival; StartFall reports it as
    /// the cell being left.
    /// </summary>
    private int _prevCOX, _prevCOY;
    /// <summary>
    /// Coordinates copied when DestroyMe starts the countdown, reported to NotifyCubeDestroyed at
    /// its end.
    /// </summary>
    private int _lastCOX, _lastCOY;
    private int _currentPosX, _currentPosY;
	private bool _moving;
	private float _moveSpeed;
    /// <summary>
    /// Each MoveSpeed read multiplies _speedFactor by this, so a move gains 5% speed per frame.
    /// </summary>
    private const float SPEED_FACTOR_STEP = 1.05f;
    /// <summary>
    /// Stays false until the first arrival, so the ground sound plays once per cube.
    /// </summary>
    private bool _falled;
	/// <summary>
	/// Values 1 to 7 pick sprite Cube1 to Cube7 and a destroy effect; 0 is set once the cube is
	/// used up.
	/// </summary>
	private int _type;
	private bool _pendingDestroy;
	private int _pendingDestroyFrameCount;
	private bool _destroying;
	/// <summary>
	/// The destroy fires on the frame where the counter equals this plus _delayFrames.
	/// </summary>
	private const int PENDING_DESTROY_FRAME_COUNT = 15;
	private const int PENDING_DESTROY_FRAME_COUNT_FALL = 15;
    private bool _pendingFall;
	private bool _falling;
	private int _pendingFallFrameCount;
	/// <summary>
	/// Frames between FallOneLevel or FallNLevel and the actual StartFall.
	/// </summary>
	private const int PENDING_FALL_FRAME_COUNT = 3;
	private float _speedFactor = 1.0f;
	/// <summary>
	/// While set, the move target's y is forced to -400, speed drops to a tenth, and arrival is not
	/// reported to GameEngine.
	/// </summary>
	private bool _fallingClear;
	/// <summary>
	/// Random.Range(-5,5) on ints yields -5 to 4, so the shake offset per axis is -3.0 to 2.4.
	/// </summary>
	private float destroyingShakeFactor = 0.6f;
    private int _delayFrames;
    /// <summary>
    /// Position captured by DestroyMe; the shake is drawn around it and the cube snaps back to it
    /// when a chain absorbs the destroy.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// One of the SNIFF_TYPE_* values; 0 means no idle wobble is running.
    /// </summary>
    private int _sniff;
	private bool _sniffFlag;
	private float _sniffHorAmt;
	private float _sniffHorAmtMax;
	private Vector3 _sniffOriPosition;
	private Quaternion _sniffOriRotate;
    private Vector3 _sniffOriScale;
	private float _sniffRotateAmt;
	private float _sniffRotateAmttMax;
    private const int SNIFF_TYPE_NONE = 0;
	private const int SNIFF_TYPE_HOR = 1;
	private const int SNIFF_TYPE_VER = 2;
	private const int SNIFF_TYPE_SCALE = 3;
	private const int SNIFF_TYPE_HOR_SCALE = 4;
	private const int SNIFF_TYPE_VER_SCALE = 5;
	private const int SNIFF_TYPE_ROTATE = 6;
    private const int SNIFF_RATE_MAX = 10000;
    private bool _press;
    /// <summary>
    /// Results of CheckDirection, passed on to GameEngine.NotifyCubeDragged.
    /// </summary>
    public const int TOUCH_DIRECTION_NONE = 0;
    public const int TOUCH_DIRECTION_UP = 1;
    public const int TOUCH_DIRECTION_DOWN = 2;
    public const int TOUCH_DIRECTION_LEFT = 3;
    public const int TOUCH_DIRECTION_RIGHT = 4;
    private Vector3 _touchStartPosition;

    private UILabel _label;
    private UISprite _foregroundSprite;
    private UISprite _cubeBackgroundSprite;
    /// <summary>
    /// True only under the third chain overlay, which Update spins at 20 degrees per second.
    /// </summary>
    private bool _rotation;
    /// <summary>
    /// Any value other than none makes ReinitTypes leave this cube alone.
    /// </summary>
    private int _chainType;
    private const int CHAIN_TYPE_NONE = 0;
    private const int CHAIN_TYPE_1 = 1;
    private const int CHAIN_TYPE_2 = 2;
    private const int CHAIN_TYPE_3 = 3;
    public const float REINIT_TWEEN_TIME = 0.3f;


	// Use this for initialization
	void Start () {
        // Start runs before the first Update, so the speed is set before any move.
        _moveSpeed = GameEngine.GetInstance().GetCubeMoveSpeed();
        _pendingDestroy = false;
        _pendingFall = false;
        _falling = false;
        _destroying = false;
        _fallingClear = false;
        _press = false;
        _prevCOX = _prevCOY = -1;
        _sniffOriPosition = transform.localPosition;
        // Cached here because the ReinitTypes tweens rotate this background object.
        _cubeBackgroundSprite = transform.Find("Background").GetComponent(typeof(UISprite)) as UISprite;
	}
	
	/// <summary>
	/// Each frame runs one phase at most before movement: the pause and coordinate checks, then the
	/// destroy countdown, which returns early so a doomed cube never moves, then the fall wait, the
	/// chain spin and the slide.
	/// </summary>
	void Update () {
        if (GameEngine.GetInstance().IsGamePause())
        {
            return;
        }
        if (_xCo < 0 || _yCo < 0)
        {
            return;
        }
        
        if (_pendingDestroy) {
			bool chained = false;
			_pendingDestroyFrameCount ++;
			
			// With no delay this is the 15th Update after DestroyMe; the exact-equality test fires
			// it once.
			if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
				chained = InvokeDestroyEffect (false);
                MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_SAND, 100, 3);
            }
			// A chain took the hit: the cube survives in place, so the countdown is cancelled and
			// the shake is undone.
			if (chained) {
				_pendingDestroy = false;
				_pendingDestroyFrameCount = 0;
                transform.localPosition = lastPosition;
                return;
			}
			// Destroy removes the object at the end of the frame, so the shake below still runs
			// this frame.
			if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
                NotifyDestroyed();
			}
			
			transform.localPosition = new Vector3(lastPosition.x + UnityEngine.Random.Range(-5,5) 
                * destroyingShakeFactor, lastPosition.y + UnityEngine.Random.Range(-5,5)
                * destroyingShakeFactor, lastPosition.z);
            return;
		}
		
		if (_pendingFall) {
			_pendingFallFrameCount ++;
			// StartFall sets _moving, so the slide below begins in this same frame.
			if (_pendingFallFrameCount == PENDING_FALL_FRAME_COUNT) {
				StartFall ();
				_pendingFall = false;
			}
		}

        if (_rotation)
        {
            _foregroundSprite.transform.Rotate(new Vector3(0f, 0f, 1f), 20 * Time.deltaTime);
            _foregroundSprite.MarkAsChanged();
        }

		//定位檢查
		if (_moving == true) {
			
			//config的position
            Vector3 v = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);
            // A clearing fall drops the cube below the board instead of into a cell.
            if (_fallingClear) {
                v = new Vector3(v.x, -400, v.z);
            }
			//this object的position
			
			//先做到定位，有些時候上下就好，左右不用動
			if (transform.localPosition.x == v.x && transform.localPosition.y == v.y) {
				_moving = false;
				_falling = false;
				
                if (!_fallingClear)
                {
                    // Registers the cube and its type in the cell it has reached.
                    GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);
                }
                else {
                    _fallingClear = false;
                }
				
				// Becomes the origin reported by the next StartFall.
				_prevCOX = _xCo;
				_prevCOY = _yCo;
				
                if (!_falled)
                {
                    _falled = true;
                    MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_FALL_GROUND, 100, 3);
                }
                return;
			}

			// MoveSpeed grows _speedFactor at each read, so it is read once a frame.
			float step = MoveSpeed;
			// Each axis moves a full step on its own, so a diagonal move advances on both at once;
			// these assignments also reset z to 0.
			if (transform.localPosition.x != v.x) {
				if (transform.localPosition.x > v.x) {
					if (transform.localPosition.x - v.x < step) {
						transform.localPosition = new Vector3(v.x , transform.localPosition.y, 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x - step, transform.localPosition.y, 0);
					}
				} else {
					if (v.x - transform.localPosition.x < step) {
						transform.localPosition = new Vector3(v.x, transform.localPosition.y, 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x + step, transform.localPosition.y, 0);
					}
				}

			}

			if (transform.localPosition.y != v.y) {
				if (transform.localPosition.y > v.y) {
					if (transform.localPosition.y - v.y < step) {
						transform.localPosition = new Vector3(transform.localPosition.x, v.y, 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - step, 0);
					}
				} else {
					if (v.y - transform.localPosition.y < step) {
						transform.localPosition = new Vector3(transform.localPosition.x, v.y, 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + step, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Idle wobble for a resting cube; the guard keeps it from fighting the fall, destroy and move
	/// code over the transform.
	/// </summary>
	void CheckSniff() {
		//SNIFF:判斷是否在移動中，如果在移動中就先跳掉
		if (this._pendingFall || this._pendingDestroy || this._moving) {
			return;
		}
		
		// Horizontal and vertical wobbles step the offset by 1 and flip direction past the
		// maximum: with a maximum of 4 it runs 0 to 5, back to -5, and so on.
		if (_sniff > 0) {
			switch (_sniff) {
			case SNIFF_TYPE_NONE:
				break;
			case SNIFF_TYPE_HOR:
				if (_sniffFlag) {
					_sniffHorAmt ++;
					if (_sniffHorAmt > _sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				} else {
					_sniffHorAmt --;
					if (_sniffHorAmt < -_sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				}
				
				transform.localPosition = new Vector3(_sniffOriPosition.x + _sniffHorAmt, _sniffOriPosition.y, _sniffOriPosition.z);
				
				// Each time the offset passes through 0 there is a one-in-four chance of calling
				// StopSniff.
				if (_sniffHorAmt == 0) {
					if (UnityEngine.Random.Range(0, 4) == 1) {
						StopSniff();
					}
				}
				break;
				
			case SNIFF_TYPE_VER:
				if (_sniffFlag) {
					_sniffHorAmt ++;
					if (_sniffHorAmt > _sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				} else {
					_sniffHorAmt --;
					if (_sniffHorAmt < -_sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				}
				
				transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + _sniffHorAmt, _sniffOriPosition.z);
				
				if (_sniffHorAmt == 0) {
					if (UnityEngine.Random.Range(0, 4) == 1) {
						StopSniff();
					}
				}
				break;
				
			case SNIFF_TYPE_SCALE:
				break;
				
			case SNIFF_TYPE_HOR_SCALE:
				break;
				
			case SNIFF_TYPE_VER_SCALE:
				break;
				
			// This offsets the z component of the stored quaternion directly, in steps of 0.05.
			case SNIFF_TYPE_ROTATE:
				if (_sniffFlag) {
					_sniffHorAmt += 0.05f;
					if (_sniffHorAmt > _sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				} else {
					_sniffHorAmt -= 0.05f;
					if (_sniffHorAmt < -_sniffHorAmtMax) {
						_sniffFlag = !_sniffFlag;
					}
				}
				
				transform.localRotation = new Quaternion(_sniffOriRotate.x, _sniffOriRotate.y, _sniffOriRotate.z + _sniffHorAmt, _sniffOriRotate.w);
				
				// Steps of 0.05 in floats do not return to exactly 0, so a band of ±0.05 counts as
				// the zero crossing.
				if (_sniffHorAmt < 0.05f && _sniffHorAmt > -0.05f) {
					if (UnityEngine.Random.Range(0, 4) == 1) {
						StopSniff();
					}
				}
				break;
			default:
				break;
			}
		} else {
			// Starts a wobble only when a draw from 0 to 9999 equals the cube's type, about once
			// in 10000 calls for types 1 to 7.
			if (UnityEngine.Random.Range(0, SNIFF_RATE_MAX) == _type) {
				//strat sniffing
				_sniff = UnityEngine.Random.Range(0, 7);
				switch (_sniff) {
				case SNIFF_TYPE_NONE:
					break;
				case SNIFF_TYPE_HOR:
					_sniff = SNIFF_TYPE_HOR;
					_sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4;
					_sniffOriPosition = this.transform.localPosition;
					break;
				case SNIFF_TYPE_VER:
					_sniff = SNIFF_TYPE_VER;
					this._sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4;
					_sniffOriPosition = this.transform.localPosition;
					break;
				case SNIFF_TYPE_SCALE:
					break;
				case SNIFF_TYPE_HOR_SCALE:
					break;
				case SNIFF_TYPE_VER_SCALE:
					break;				
				case SNIFF_TYPE_ROTATE:
					_sniff = SNIFF_TYPE_ROTATE;
					_sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4;
					_sniffOriRotate = this.transform.localRotation;
					break;
				default:
					break;
				}
			}
		}
	}
	
	public void StopSniff() {
	}

	void OnClick() {
	}

    /// <summary>
    /// Called with true on press and false on release, and ignored while the cube is sliding.
    /// </summary>
    void OnPress(bool press)
    {
        if (_moving == true)
        {
            return;
        }
        if (GameEngine.GetInstance().ChuiMode)
        {
            if (press == false)
            {
                // The first release selects the cell and moves the Chui marker onto it; a second
                // release on the same cell destroys it and ends the mode.
                if (GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo)
                {
                    DestroyByChui();
                    GameEngine.GetInstance().ChuiMode = false;
                }
                else
                {
                    ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);
                    GameEngine.GetInstance().ChuiX = _xCo;
                    GameEngine.GetInstance().ChuiY = _yCo;
                }
            }
            return;
        }
        // A true result means GameEngine consumed the click, so no drag is tracked.
        if (GameEngine.GetInstance().NotifyClickCube(_xCo, _yCo, gameObject))
        {
            return;
        }
        if (press)
        {
            _press = true;
            // The first touch's screen position is the drag start; the release is compared with
            // it.
            _touchStartPosition = Input.GetTouch(0).position;
        }
        else
        {
            int dir = CheckDirection(_touchStartPosition, Input.GetTouch(0).position);
            // A cube already counting down to destruction cannot start a drag.
            if (!_pendingDestroy)
            {
                GameEngine.GetInstance().NotifyCubeDragged(_xCo, _yCo, dir, gameObject);
            }
            _press = false;
        }
    }

    /// <summary>
    /// Movements whose squared length is under 5, about 2.2 pixels, count as no drag. Otherwise the
    /// larger axis wins, and a tie goes vertical. For example, a difference of (30, -10) gives
    /// RIGHT. Screen y grows upward, so a positive y is UP.
    /// </summary>
    private int CheckDirection(Vector3 start, Vector3 end)
    {
        Vector3 diff = end - start;
        if (diff.sqrMagnitude < 5)
        {
            return TOUCH_DIRECTION_NONE;
        }
        if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
        {
            //go rl
            if (diff.x > 0)
            {
                return TOUCH_DIRECTION_RIGHT;
            }
            else
            {
                return TOUCH_DIRECTION_LEFT;
            }
        }
        else
        {
            //go up and down
            if (diff.y > 0)
            {
                return TOUCH_DIRECTION_UP;
            }
            else
            {
                return TOUCH_DIRECTION_DOWN;
            }
        }
    }

    /// <summary>
    /// Spends the Chui cost and records the use, then acts like the end of a destroy countdown, but
    /// with no delay: a chain on the cell is stepped down and the cube kept, and otherwise the cube
    /// is destroyed on the spot.
    /// </summary>
    private void DestroyByChui()
    {
        UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
        Umeng.GA.Use("pChui", 1, 300);
        if (StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo))
        {
            Debug.Log("DestroyByChui   chain1");
            DisableChain();
            StageManager.GetInstance().SetBackgroundBlank(_xCo, _yCo);
            // Only the last chain level being removed is reported, as the cube is now free.
            GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
        }
        else if (StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo))
        {
            Debug.Log("DestroyByChui   d chain");
            EnableChain1();
            StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
        }
        else if (StageManager.GetInstance().BackgroundBlockTChain(_xCo, _yCo))
        {
            Debug.Log("DestroyByChui   T chain");
            EnableChain2();
            StageManager.GetInstance().SetBackgroundChain2(_xCo, _yCo);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);
            GameObject go1 = (GameObject)Instantiate(DestroyRockPrefab);
            go1.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
        }
        else
        {
            // Types 6 and 7 share the same effect prefab.
            GameObject go = null;
            switch (_type)
            {
                case 1:
                    go = (GameObject)Instantiate(DestroyEffectRed);
                    break;
                case 2:
                    go = (GameObject)Instantiate(DestroyEffectPurple);
                    break;
                case 3:
                    go = (GameObject)Instantiate(DestroyEffectGreen);
                    break;
                case 4:
                    go = (GameObject)Instantiate(DestroyEffectYellow);
                    break;
                case 5:
                    go = (GameObject)Instantiate(DestroyEffectBlue);
                    break;
                case 6:
                    go = (GameObject)Instantiate(DestroyEffectOri);
                    break;
                case 7:
                    go = (GameObject)Instantiate(DestroyEffectOri);
                    break;
                default:
                    break;
            }
            go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            // InvokeCubeAttack checks _type == 5, so it must run before SetCubeType(0) clears the
            // type.
            InvokeCubeAttack();
            SetCubeType(0);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROY, 100, 1);
            // The current cell is passed as both current and last position, since DestroyMe never
            // snapshotted them here.
            GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _xCo, _yCo, true);
            Destroy(gameObject);
        }
    }
	
	/// <summary>
	/// Reports the coordinates saved by DestroyMe, not the current ones.
	/// </summary>
	private void NotifyDestroyed() {
        GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY, true);
        Destroy(gameObject);
	}
	
	//回傳true表示是chain，cube不會被消除
	private bool InvokeDestroyEffect(bool destroying = false) {
		GameObject go = null;
		// The true path, used by DestroyMe at the start of the countdown, only shows the
		// in-progress effect and always returns false.
		if (destroying) {
			go = (GameObject)Instantiate(DestroyingEffectPrefab);
			go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROYING, 10, 1);
            return false;
		}


        // The false path runs at the end of the countdown and checks the cell's chain state: a T
        // chain becomes chain 2 with a rock effect, a D chain becomes chain 1, and a plain chain
        // is cleared.
        if (StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo))
        {
            Debug.Log("InvokeDestroyEffect   chain1");
            DisableChain();
            StageManager.GetInstance().SetBackgroundBlank(_xCo, _yCo);
            GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
            return true;
        }
        else if (StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo))
        {
            Debug.Log("InvokeDestroyEffect   d chain");
            EnableChain1();
            StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
            return true;
        }
        else if (StageManager.GetInstance().BackgroundBlockTChain(_xCo, _yCo))
        {
            Debug.Log("DestroyByChui   T chain");
            EnableChain2();
            StageManager.GetInstance().SetBackgroundChain2(_xCo, _yCo);
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_ROCK, 100, 2);
            GameObject go1 = (GameObject)Instantiate(DestroyRockPrefab);
            go1.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            return true;
        }
        else
        {
            switch (_type)
            {
                case 1:
                    go = (GameObject)Instantiate(DestroyEffectRed);
                    break;
                case 2:
                    go = (GameObject)Instantiate(DestroyEffectPurple);
                    break;
                case 3:
                    go = (GameObject)Instantiate(DestroyEffectGreen);
                    break;
                case 4:
                    go = (GameObject)Instantiate(DestroyEffectYellow);
                    break;
                case 5:
                    go = (GameObject)Instantiate(DestroyEffectBlue);
                    break;
                case 6:
                    go = (GameObject)Instantiate(DestroyEffectOri);
                    break;
                case 7:
                    go = (GameObject)Instantiate(DestroyEffectOri);
                    break;
                default:
                    break;
            }
            go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            // As in DestroyByChui, the attack runs while _type still holds the old value.
            InvokeCubeAttack();
            SetCubeType(0);
            // Hands the spawned effect to GameEngine; the caller then finishes through
            // NotifyDestroyed.
            GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, go);
            return false;
        }
    }
	
	/// <summary>
	/// Only type 5 fires a bullet, which carries a score of 1. Setting the parent keeps the world
	/// transform, so the local scale is reset to 1 afterwards.
	/// </summary>
	private void InvokeCubeAttack() {
        GameObject go = null;
        if (_type == 5)
        {
            go = (GameObject)Instantiate(GameEngine.GetInstance().cubeBuletFire);
        }
        else
        {
            return;
        }
        go.transform.parent = UIManager.GetInstance().GetUICamera().transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
        ScoreBulet bs = go.GetComponent(typeof(ScoreBulet)) as ScoreBulet;
        bs.SetScore(1);
	}

    public void SetOrignalPosition(Vector3 v)
    {
        // Starts a slide at the base speed factor.
        _moving = true;
        _speedFactor = SPEED_FACTOR_STEP;
    }

    public void SetGameCoordinate(int x, int y)
    {
        _xCo = x;
        _yCo = y;
    }
    
    public void StartMove(float fast = 1)
    {
        StopSniff();
        _moving = true;
        // For example, fast = 2 gives a starting factor of 2.1, so that move runs twice as fast.
        _speedFactor = SPEED_FACTOR_STEP * fast;
    }

    public void StartFall()
    {
        _moving = true;
        _falling = true;
        _speedFactor = SPEED_FACTOR_STEP;
        // Passes the cell the cube rests on before the fall.
        GameEngine.GetInstance().NotifyFalling(_prevCOX, _prevCOY, gameObject);
    }

    /// <summary>
    /// This getter also advances the acceleration. For example, with _moveSpeed 600 and deltaTime
    /// 0.016, the first step is 600 × 1.05 × 0.016 ≈ 10.1 and the next is ≈ 10.6.
    /// </summary>
    public float MoveSpeed {
		get {
			float v;
			if (_fallingClear) {
				v = _moveSpeed * _speedFactor * Time.deltaTime / 10;
			} else {
				v = _moveSpeed * _speedFactor * Time.deltaTime;
			}
			
			_speedFactor *= SPEED_FACTOR_STEP;
			return v;
		}
	}

	/// <summary>
	/// Lowers _xCo by n and switches to the fall speed. For example, row 5 with n = 2 targets row
	/// 3, and the move starts three Updates later.
	/// </summary>
	public void FallNLevel(int n) {
        _moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
		_xCo -= n;
		_pendingFall = true;
		_pendingFallFrameCount = 0;
		this.StopSniff();
	}
    
    public void FallOneLevel()
    {
        _moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
        _xCo--;
        _pendingFall = true;
        _pendingFallFrameCount = 0;
        this.StopSniff();
    }

	public int GetCubeType() {
		return _type;
	}
	
	/// <summary>
	/// Types 1 to 7 show the same sprite in every button state and on the background; any other
	/// value removes the background UISprite component.
	/// </summary>
	public void SetCubeType(int type) {
        _type = type;
        GameObject bg = transform.Find("Background").gameObject;
        UIImageButton button = (gameObject.GetComponent(typeof(UIImageButton)) as UIImageButton);
        UISprite sprite = (bg.GetComponent(typeof(UISprite)) as UISprite);
        switch (_type)
        {
            case 1:
                button.normalSprite = "Cube1";
                button.hoverSprite = "Cube1";
                button.pressedSprite = "Cube1";
                sprite.spriteName = "Cube1";
                break;
            case 2:
                button.normalSprite = "Cube2";
                button.hoverSprite = "Cube2";
                button.pressedSprite = "Cube2";
                sprite.spriteName = "Cube2";
                break;
            case 3:
                button.normalSprite = "Cube3";
                button.hoverSprite = "Cube3";
                button.pressedSprite = "Cube3";
                sprite.spriteName = "Cube3";
                break;
            case 4:
                button.normalSprite = "Cube4";
                button.hoverSprite = "Cube4";
                button.pressedSprite = "Cube4";
                sprite.spriteName = "Cube4";
                break;
            case 5:
                button.normalSprite = "Cube5";
                button.hoverSprite = "Cube5";
                button.pressedSprite = "Cube5";
                sprite.spriteName = "Cube5";
                break;
            case 6:
                button.normalSprite = "Cube6";
                button.hoverSprite = "Cube6";
                button.pressedSprite = "Cube6";
                sprite.spriteName = "Cube6";
                break;
            case 7:
                button.normalSprite = "Cube7";
                button.hoverSprite = "Cube7";
                button.pressedSprite = "Cube7";
                sprite.spriteName = "Cube7";
                break;
            default:
                Destroy(sprite);
                break;
        }
	}
	
	/// <summary>
	/// The overlay child is looked up again on every call and shown at full alpha; none of these
	/// methods touch the cell state in StageManager.
	/// </summary>
	public void EnableChain1() {
        _foregroundSprite = transform.Find("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
        _foregroundSprite.gameObject.SetActive(true);
        _foregroundSprite.alpha = 1;
		_foregroundSprite.spriteName = "Chain1";
        _rotation = false;
        _chainType = CHAIN_TYPE_1;
	}
	
	public void EnableChain2() {
		_foregroundSprite = transform.Find("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
        _foregroundSprite.gameObject.SetActive(true);
        _foregroundSprite.alpha = 1;
        _foregroundSprite.spriteName = "Chain2";
        _rotation = false;
        _chainType = CHAIN_TYPE_2;
	}
	
	public void EnableChain3() {
		_foregroundSprite = transform.Find("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
        _foregroundSprite.gameObject.SetActive(true);
        _foregroundSprite.alpha = 1;
        _foregroundSprite.spriteName = "Chain3";
        _rotation = true;
        _chainType = CHAIN_TYPE_3;
	}
	
	/// <summary>
	/// Hides the overlay and marks the cube unchained so that ReinitTypes may reshuffle it.
	/// </summary>
	public void DisableChain() {
		_foregroundSprite = transform.Find("ForeGround").GetComponent(typeof(UISprite)) as UISprite;
        _foregroundSprite.gameObject.SetActive(false);
        _foregroundSprite.alpha = 0;
        _chainType = CHAIN_TYPE_NONE;
    }
	

    /// <summary>
    /// Flips the background half a turn, then ReinitRotateTweenComplete1 swaps the type and turns
    /// it back. iTween finds the completion method by name on onCompleteTarget.
    /// </summary>
    public void ReinitTypes() {
        if (_chainType != CHAIN_TYPE_NONE) {
			return;
		}
        iTween.RotateTo(_cubeBackgroundSprite.gameObject,
        iTween.Hash("rotation", new Vector3(0f, 180f, 0f), "time", 0.3f, "islocal", true, "easetype",
        iTween.EaseType.linear, "onComplete", "ReinitRotateTweenComplete1",
        "onCompleteTarget", this.gameObject
    ));
    }
    /////////begin of tween
    private void ReinitRotateTweenComplete1()
    {
        // Random.Range excludes its int upper bound, so the + 1 makes _cubeTypeCount itself
        // possible.
        int cubeType = UnityEngine.Random.Range(1, GameEngine.GetInstance()._cubeTypeCount + 1);
        SetCubeType(cubeType);

        iTween.RotateTo(_cubeBackgroundSprite.gameObject,
        iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.3f, "islocal", true, "easetype",
        iTween.EaseType.linear, "onComplete", "ReinitRotateTweenComplete2",
        "onCompleteTarget", this.gameObject
    ));
    }

    private void ReinitRotateTweenComplete2()
    {
    }
    /////////end of tween

	public void DestroyMeIm() {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
	}

	/// <summary>
	/// While a countdown is running, further calls never restart it and only raise the delay:
	/// DestroyMe(5) followed by DestroyMe(3) keeps 5, so it fires on frame 20.
	/// </summary>
	public void DestroyMe(int delayFrames) {
		
		StopSniff();
		if (_pendingDestroy) {
			if (delayFrames > _delayFrames) {
				_delayFrames = delayFrames;
			}
			return;
		}
		_delayFrames = delayFrames;
        _lastCOX = _xCo;
        _lastCOY = _yCo;
		_pendingDestroy = true;
		
		lastPosition = transform.localPosition;
		_pendingDestroyFrameCount = 0;
		InvokeDestroyEffect(true);
		
	}

	/// <summary>
	/// Starts the drop-off-the-board slide toward y = -400 without changing the speed factor.
	/// </summary>
	public void FallClear() {
        _fallingClear = true;
		_moving = true;
	}

	public int GetCOX() {
		return _xCo;
	}

	public int GetCOY() {
		return _yCo;
	}
    
    public bool IsMoving()
    {
        return _moving;
    }
    
    public bool IsDestroying()
    {
        // Covers only the countdown; a cube removed at once through Chui is never marked.
        return _pendingDestroy;
    }
    
    public bool IsFalling()
    {
        // Also true during the three-frame wait before the fall starts.
        return _falling || _pendingFall;
    }
    
    public int GetPrevX()
    {
        return _prevCOX;
    }
    
    public int GetPrevY()
    {
        return _prevCOY;
    }
    
}
