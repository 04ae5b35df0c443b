/*
 * Fades a full-screen background sprite and a border sprite toward one of three target alphas: 1
 * for the main screen, 0.5 in game and 0.2 on the map. The Show methods only pick the target state
 * and sprite name. Update then moves both sprites' alpha by a fixed step each frame toward that
 * target. Start sizes the sprite to cover the screen and enters the main state.
 */
using UnityEngine;

public class BackgroundPanel : MonoBehaviour
{
    private static BackgroundPanel _instance;

    private int status;

    private const int STATUS_MAIN = 1;
    private const int STATUS_GAME = 2;
    private const int STATUS_MAP = 3;

    private float mainBgAlpha = 1f;
    private float gameBgAlpha = 0.5f;
    private float mapBgAlpha = 0.2f;

    private UISlicedSprite _sprite;

    public UISprite _borderSprite;

    /// <summary>
    /// This is the change per frame, so going from 1 down to the game alpha of 0.5 takes 125
    /// frames.
    /// </summary>
    private float bgAlphaStep = 0.004f;

    // Start is called before the first frame update
    void Start()
    {
        _instance = this;

        _sprite = GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;

        _sprite.transform.localPosition = new Vector3(0, 0, 10);

        // Compares the screen's aspect with 768:1136 without dividing. On a wider screen the
        // sprite matches the width and overflows vertically. Otherwise it matches the height: for
        // 1080x1920 the width is 1920*768/1136 ≈ 1298 units times the camera size, wider than the
        // screen, so the screen is still covered.
        if (Screen.width * 1136 > Screen.height * 768)
        {
            _sprite.transform.localScale = new Vector3(Screen.width * MyUIRoot.GetInstance ().UICameraSize (), ((float)Screen.width * 1136) * MyUIRoot.GetInstance ().UICameraSize() / 768f, 1);
        } else
        {
            _sprite.transform.localScale = new Vector3(((float)Screen.height * 768) * MyUIRoot.GetInstance ().UICameraSize () / 1136f, Screen.height * MyUIRoot.GetInstance ().UICameraSize (), 1);
        }

        ShowMainBg();
        status = STATUS_MAIN;
    }

    // Update is called once per frame
    void Update()
    {
        if (_sprite == null)
        {
            return;
        }
        if (status == STATUS_MAIN)
        {
            float newAlpha = _sprite.alpha + bgAlphaStep;
            if (newAlpha > mainBgAlpha)
            {
                newAlpha = mainBgAlpha;
            }
            _sprite.color = new Color(1, 1, 1, newAlpha);
            _borderSprite.color = new Color(1, 1, 1, newAlpha);
        } else if (status == STATUS_MAP)
        {
            float newAlpha = _sprite.alpha - bgAlphaStep;
            if (newAlpha < mapBgAlpha)
            {
                newAlpha = mapBgAlpha;
            }
            _sprite.color = new Color(1, 1, 1, newAlpha);
            _borderSprite.color = new Color(1, 1, 1, newAlpha);
        } else
        {
            float newAlpha = _sprite.alpha - bgAlphaStep;
            if (newAlpha < gameBgAlpha)
            {
                // From below, as after the map, it rises one step a frame.
                newAlpha = System.Math.Min(_sprite.alpha + bgAlphaStep, gameBgAlpha);
            }
            _sprite.color = new Color(1, 1, 1, newAlpha);
            _borderSprite.color = new Color(1, 1, 1, newAlpha);

        }
    }

    public static BackgroundPanel GetInstance()
    {
        return _instance;
    }

    public void ShowMapBg()
    {
        status = STATUS_MAP;
        // The black tint lasts only until the next Update, which writes a white color again with
        // the fading alpha.
        _sprite.color = new Color(0, 0, 0, 1);
        _borderSprite.color = new Color(0, 0, 0, 1);

    }

    public void ShowMainBg()
    {
        status = STATUS_MAIN;
        _sprite.spriteName = "bg1";

    }

    public void ShowGameBg()
    {
        Debug.Log("ShowGameBg  enter");

        status = STATUS_GAME;

        _sprite.spriteName = "gameBg";
        _sprite.spriteName = "bg1";

    }
}
