/*
 * Toggles GameEngine's ChuiMode flag on click and greys the button's background while the flag is
 * set. Clicks are ignored unless GameTimePlaying reports true; switching off is always allowed,
 * while switching on needs at least CHUI_COST_CORNS coins, otherwise a purchase message opens and
 * the flag stays off.
 */
using UnityEngine;

public class ChuiButton : MonoBehaviour {

    private UIImageButton button;
    private UISlicedSprite sprite;

	// Use this for initialization
	void Start () {
        button = GetComponent(typeof(UIImageButton)) as UIImageButton;
        sprite = transform.Find("Background").GetComponent(typeof(UISlicedSprite)) as UISlicedSprite;

    }
	
	// Update is called once per frame
	void Update () {
        // The tint is rewritten every frame, so it also follows changes to ChuiMode made
        // elsewhere.
        if (GameEngine.GetInstance().ChuiMode == true)
        {
            sprite.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        else
        {
            sprite.color = new Color(1f, 1f, 1f, 1);
        }

	}

    void OnClick()
    {
        if (!GameEngine.GetInstance().GameTimePlaying())
        {
            Debug.Log("ChuiButton OnClick   but not playing");
            return;
        }

        
        // toggle mode
        if (GameEngine.GetInstance().ChuiMode == true)
        {
            GameEngine.GetInstance().ChuiMode = false;
        }
        else
        {
            if (UserManager.GetInstance().Corns < UserManager.GetInstance().CHUI_COST_CORNS)
            {
                MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
                return;
            }
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
            GameEngine.GetInstance().ChuiMode = true;
        }
    }
}
