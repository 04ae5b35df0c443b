/*
 * Animates a character in response to integer action codes. TriggerAction either changes the
 * visuals at once (enlarging the sprite with four circling markers, greying it and showing a KO
 * sprite on death, hiding the attack sprite) or stores an action code and zeroes a frame counter.
 * Update then plays the stored shake or attack motion one frame at a time and snaps back to the
 * remembered pose when it ends. Start must run before TriggerAction, since it captures the rest
 * pose and scales and finds the three child sprites both methods use.
 */
using UnityEngine;

public class CharacterAction : MonoBehaviour {

    public GameObject focusDot;
    /// <summary>
    /// The four markers are created and destroyed as a set and only the first is null-checked;
    /// Unity's overloaded equality makes a destroyed object compare equal to null, so a later
    /// SCALE_BIG builds a fresh set.
    /// </summary>
    private GameObject _focusDot1;
    private GameObject _focusDot2;
    private GameObject _focusDot3;
    private GameObject _focusDot4;


    private Vector3 _orignalPosition;
    private Vector3 _orignalScale;
    /// <summary>
    /// The KO sprite is collapsed to zero scale in Start, so its real scale is kept here for the
    /// DEAD action to restore.
    /// </summary>
    private Vector3 _orignalKOScale;

    private Quaternion _orignalRotation;

    public const int ACTION_TYPE_SCALE_BIG = 1;
    public const int ACTION_TYPE_SCALE_NORMAL = 2;
    public const int ACTION_TYPE_SHAKE_ATTCK = 3;
    public const int ACTION_TYPE_SHAKE_BE_ATTCK = 4;
    public const int ACTION_TYPE_DEAD = 5;
    public const int ACTION_TYPE_ATTACK = 6;
    public const int ACTION_TYPE_DEATTACK = 7;
    public const int ACTION_TYPE_SHAKE_BE_ATTCK_SMALL = 8;

    public const int ACTION_TYPE_AI_ATTACK = 9;
    private int actionType;
    private const int ACTION_FRAME_COUNT = 30;

    /// <summary>
    /// Counts Update calls since the last trigger; it advances every frame even when idle, and the
    /// timed actions compare it with fixed thresholds.
    /// </summary>
    private int actionFrame;

    private UISprite _characterSprite;
    private UISprite _attackSprite;
    private UISprite _koSprite;

	// Use this for initialization
	void Start () {

        // Remember where I was
        _orignalPosition = gameObject.transform.localPosition;
        _orignalRotation = gameObject.transform.localRotation;

        // Each child must exist under exactly this name, otherwise Find returns null and the
        // GetComponent call throws.
        _characterSprite = transform.Find("CharacterSprite").GetComponent(typeof(UISprite)) as UISprite;
        _attackSprite = transform.Find("AttackTarget").GetComponent(typeof(UISprite)) as UISprite;
        _koSprite = transform.Find("KO").GetComponent(typeof(UISprite)) as UISprite;

        _orignalScale = _characterSprite.transform.localScale;
        _orignalKOScale = _koSprite.transform.localScale;

        _koSprite.transform.localScale = new Vector3(0,0,0);

	}



    /// <summary>
    /// Restores position, rotation and sprite scale, which undoes SCALE_BIG and any unfinished
    /// motion; sprite colour and the KO and attack sprites are left as they are.
    /// </summary>
    void Reset()
    {
        this.transform.localPosition = _orignalPosition;
        this.transform.localRotation = _orignalRotation;
        _characterSprite.transform.localScale = _orignalScale;
    }

	// Update is called once per frame
	void Update () {
        switch (actionType)
        {
            case ACTION_TYPE_SCALE_BIG:
                break;
            case ACTION_TYPE_SCALE_NORMAL:
                break;
            case ACTION_TYPE_SHAKE_ATTCK:
                // Tilts by 0.1 about the z axis on the first Update after the trigger (counter 0),
                // then on the next frame restores the pose and goes idle.
                if (actionFrame == 0)
                {
                    this.transform.RotateAround(new Vector3(0, 0, 1), 0.1f);
                }
                else
                {
                    actionType = 0;
                    this.transform.localPosition = _orignalPosition;
                    this.transform.localRotation = _orignalRotation;
                }
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK:
                // Jitters the position for counter values 0 to 10, that is 11 frames; the integer
                // Random.Range excludes its upper bound, so each offset is one of -3 to 2.
                if (actionFrame <= 10)
                {
                    this.transform.localPosition = new Vector3(_orignalPosition.x + Random.Range(-3, 3), _orignalPosition.y + Random.Range(-3, 3), _orignalPosition.z);
                }
                else
                {
                    actionType = 0;
                    this.transform.localPosition = _orignalPosition;
                    this.transform.localRotation = _orignalRotation;
                }
                break;
            case ACTION_TYPE_DEAD:
                break;
            case ACTION_TYPE_AI_ATTACK:
                // Rotates +1 degree per frame for counter 0 to 5 (six frames, +6) and -1 for 6 to
                // 10 (five frames, -5), ending 1 degree off; at counter 11 the stored pose is put
                // back.
                if (actionFrame <= 10)
                {
                    if (actionFrame <= 5)
                    {
                        this.transform.Rotate(new Vector3(0, 0, 1), 1.0f);
                    }
                    else
                    {
                        this.transform.Rotate(new Vector3(0, 0, 1), -1.0f);
                    }
                }
                else
                {
                    this.transform.localPosition = _orignalPosition;
                    this.transform.localRotation = _orignalRotation;
                    actionType = 0;
                }
                break;

            // Same timing as AI_ATTACK with the opposite sign, so the two tilt in mirrored
            // directions.
            case ACTION_TYPE_ATTACK:
                if (actionFrame <= 10)
                {
                    if (actionFrame <= 5)
                    {
                        this.transform.Rotate(new Vector3(0, 0, 1), -1.0f);
                    }
                    else
                    {
                        this.transform.Rotate(new Vector3(0, 0, 1), 1.0f);
                    }
                }
                else
                {
                    this.transform.localPosition = _orignalPosition;
                    this.transform.localRotation = _orignalRotation;
                    actionType = 0;
                }
                break;

        }
        actionFrame++;
	}

    public void TriggerAction(int type)
    {
        switch (type)
        {
            case ACTION_TYPE_SCALE_BIG:
                // Scales from the saved scale rather than the current one, so repeated SCALE_BIG
                // calls stay at 1.1 times.
                _characterSprite.transform.localScale = new Vector3(_orignalScale.x * 1.1f, _orignalScale.y * 1.1f, _orignalScale.z * 1.1f);
                if (_focusDot1 == null)
                {
                    _focusDot1 = (GameObject)Instantiate(focusDot);
                    _focusDot1.transform.parent = this.transform;
                    // The start points (0,0), (0,99), (139,99) and (139,0) are the corners of the
                    // rectangle CharacterFocusDot patrols; after its first leg each marker follows
                    // the same up, right, down, left cycle.
                    _focusDot1.transform.localPosition = new Vector3(0, 0, -1);
                    _focusDot1.transform.localScale = new Vector3(1, 1, 1);
                    CharacterFocusDot dotScript = _focusDot1.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot;
                    dotScript.SetDirection(CharacterFocusDot.DIRECTION_UP);

                    _focusDot2 = (GameObject)Instantiate(focusDot);
                    _focusDot2.transform.parent = this.transform;
                    _focusDot2.transform.localPosition = new Vector3(0, 99, -1);
                    _focusDot2.transform.localScale = new Vector3(1, 1, 1);
                    dotScript = _focusDot2.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot;
                    dotScript.SetDirection(CharacterFocusDot.DIRECTION_DOWN);

                    _focusDot3 = (GameObject)Instantiate(focusDot);
                    _focusDot3.transform.parent = this.transform;
                    _focusDot3.transform.localPosition = new Vector3(139, 99, -1);
                    _focusDot3.transform.localScale = new Vector3(1, 1, 1);
                    dotScript = _focusDot3.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot;
                    dotScript.SetDirection(CharacterFocusDot.DIRECTION_RIGHT);

                    _focusDot4 = (GameObject)Instantiate(focusDot);
                    _focusDot4.transform.parent = this.transform;
                    _focusDot4.transform.localPosition = new Vector3(139, 0, -1);
                    _focusDot4.transform.localScale = new Vector3(1, 1, 1);
                    dotScript = _focusDot4.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot;
                    dotScript.SetDirection(CharacterFocusDot.DIRECTION_LEFT);
                }
                break;
            case ACTION_TYPE_SCALE_NORMAL:
                if (_focusDot1 != null)
                {
                    Destroy(_focusDot1);
                    Destroy(_focusDot2);
                    Destroy(_focusDot3);
                    Destroy(_focusDot4);
                }

                // Reset undoes the enlargement; storing SCALE_NORMAL and zeroing the counter also
                // stops any motion in progress, since Update has no work for this code.
                Reset();
                actionType = type;
                actionFrame = 0;
                break;
            case ACTION_TYPE_SHAKE_ATTCK:
                actionType = type;
                actionFrame = 0;
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK:
                actionType = type;
                actionFrame = 0;
                break;
            case ACTION_TYPE_DEAD:

                _characterSprite.color = new Color(0.1f, 0.1f, 0.1f);
                

                if (_focusDot1 != null)
                {
                    Destroy(_focusDot1);
                    Destroy(_focusDot2);
                    Destroy(_focusDot3);
                    Destroy(_focusDot4);
                }

                // actionType is not changed here, so a shake or attack already playing continues
                // after the pose is reset.
                Reset();

                _characterSprite.MarkAsChanged();

                _koSprite.transform.localScale = _orignalKOScale ;
                _attackSprite.transform.localScale = new Vector3(0, 0, 0);
                break;
            case ACTION_TYPE_ATTACK:
                actionType = ACTION_TYPE_ATTACK;
                actionFrame = 0;
                break;

            case ACTION_TYPE_AI_ATTACK:
                actionType = ACTION_TYPE_AI_ATTACK;
                actionFrame = 0;
                break;

            case ACTION_TYPE_DEATTACK:
                // Hides the attack sprite by alpha without touching actionType; DEAD hides it by
                // zero scale instead.
                _attackSprite.alpha = 0;
                _attackSprite.MarkAsChanged();
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK_SMALL:
                // Reuses the hit shake but starts the counter at 3, so it runs for counter values
                // 3 to 10, 8 frames instead of 11.
                actionType = ACTION_TYPE_SHAKE_BE_ATTCK;
                actionFrame = 3;
                break;
        }

    }

}
