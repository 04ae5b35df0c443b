/*
 * Moves a projectile in a straight line from a start point to an end point, taking about
 * FRAME_COUNT frames once SetStartPosition has been called. It then holds the projectile there
 * while its child sprite shrinks each frame. After the lag it spawns an attack effect chosen by
 * the type from SetAttackData, and destroys itself. Until SetStartPosition runs, _moving is false,
 * so Update goes straight to the shrink-and-destroy phase.
 */
using UnityEngine;

public class BuletScript : MonoBehaviour
{
    private bool _moving;
    private float _speedX, _speedY;

    private const int FRAME_COUNT = 15;
    private const int FRAME_COUNT_LAG = 20;

    /// <summary>
    /// Counts frames spent after movement stops; Start sets it to 0 and nothing else here resets
    /// it.
    /// </summary>
    private int frameLag;
    
    private float endX;
    private float endY;

    private int _damage;
    private int _damageIndex;
    private bool _aiFlag;

    private int _type;

    private UISprite buletSprite;
    private Vector3 buletSpriteOrigScale;

    // Use this for initialization
    void Start()
    {
        frameLag = 0;
        // The child is optional; when it is absent buletSprite stays null and every scaling step
        // below is skipped.
        Transform t = transform.Find( "BuletSprite" );
        if( t != null )
        {
            buletSprite = t.gameObject.GetComponent( typeof(UISprite) ) as UISprite;
            // Kept so SetStartPosition can restore the size that the shrink phase reduces.
            buletSpriteOrigScale = buletSprite.transform.localScale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_moving)
        {
            // Stops once the remaining distance on both axes is within one step, so the bullet
            // halts up to one step short instead of overshooting; an axis with zero speed passes
            // only when it already sits exactly on its end value.
            if (Mathf.Abs(endX - transform.localPosition.x) <= Mathf.Abs(_speedX)
                && Mathf.Abs(endY - transform.localPosition.y) <= Mathf.Abs(_speedY))
            {
                _moving = false;
            }
            else
            {
                transform.localPosition = new Vector3(transform.localPosition.x + _speedX, transform.localPosition.y + _speedY, -1.5f);
            }
        }
        else
        {
            frameLag++;

            if( buletSprite != null )
            {
                // Shrinks 12% per frame, so over the 21 frames before destruction the sprite ends
                // at about 0.88^21 ≈ 0.07 of its size when movement ended.
                buletSprite.transform.localScale = new Vector3( buletSprite.transform.localScale.x * 0.88f, buletSprite.transform.localScale.y * 0.88f, buletSprite.transform.localScale.z );
            }

            // True on the frame frameLag reaches 21, so the effect and destruction happen once.
            if (frameLag > FRAME_COUNT_LAG)
            {
                InvokeAttackEffect();
            
                Destroy(gameObject);
            }
        }
    }

    public void InvokeAttackEffect()
    {
        GameObject effect = null;
        // With magic effects disabled nothing is spawned, but Update still destroys the bullet
        // afterwards.
        if (!SettingManager.GetInstance().IsMagicEffectEnable())
        {
            return;
        }
        // Types 1, 2, 5, 6 and 7 each spawn their own GameEngine prefab at the bullet's world
        // position, shifted in y per type and placed at z -0.26; types 3, 4 and any other value
        // spawn nothing.
        switch (_type)
        {
            case 1:
                effect = (GameObject)Instantiate(GameEngine.GetInstance().fireAttackEffectPrefab);
                effect.transform.position = new Vector3(transform.position.x, transform.position.y-0.18f, -0.26f);
                break;
            case 2:
                effect = (GameObject)Instantiate(GameEngine.GetInstance().waterAttackEffectPrefab);
                effect.transform.position = new Vector3(transform.position.x, transform.position.y, -0.26f);
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                effect = (GameObject)Instantiate(GameEngine.GetInstance().stoneAttackEffectPrefab);
                effect.transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f, -0.26f);
                break;
            case 6:
                effect = (GameObject)Instantiate(GameEngine.GetInstance().blackAttackEffectPrefab);
                effect.transform.position = new Vector3(transform.position.x, transform.position.y, -0.26f);
                break;
            case 7:
                effect = (GameObject)Instantiate(GameEngine.GetInstance().lightAttackEffectPrefab);
                effect.transform.position = new Vector3(transform.position.x, transform.position.y - 0.24f, -0.26f);
                break;
        }

        if (effect == null)
        {
            return;
        }

    }


    public void SetStartPosition(float startx, float starty, float endx, float endy, int index)
    {
        _moving = true;
        transform.localPosition = new Vector3(startx, starty, -1.5f);

        if( buletSprite != null )
        {
            // Undoes an earlier shrink; a call made before Start has cached the sprite skips this
            // step.
            buletSprite.transform.localScale  = buletSpriteOrigScale;
        }

        // Each step is one FRAME_COUNT-th of the distance: from (0,0) to (30,-15) the bullet moves
        // (2,-1) per frame and arrives after 15 frames.
        _speedX = (endx - startx) / FRAME_COUNT;
        _speedY = (endy - starty) / FRAME_COUNT;

        endX = endx;
        endY = endy;

        _damageIndex = index;
    }

    /// <summary>
    /// Stores the hit data; type is what InvokeAttackEffect uses to pick the effect.
    /// </summary>
    public void SetAttackData(int damage, bool ai, int type)
    {
        _damage = damage;
        _aiFlag = ai;
        _type = type;
    }
}
