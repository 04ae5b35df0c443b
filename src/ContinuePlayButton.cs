/*
 * Continues play: at stage 1 it opens the map for free; later stages charge the continue cost in
 * coins, or offer a coin purchase when the balance is short.
 */
using UnityEngine;

public class ContinuePlayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		if(UserManager.GetInstance().Stage == 1)
		{
			UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
		}
		else
		{
			// An exact balance is enough; the view switches and the sound plays before the coins
			// are deducted.
			if(UserManager.GetInstance().Corns >= UserManager.GetInstance().CONTINUE_COST_CORNS)
			{
				UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
				MusicManager.GetInstance().PlayButtonClickSound();
				UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);
			}
			else
			{
				MessageWindow.GetInstance().ShowMessage(string.Empty,"Not enough gold coins, get more now?" ,MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM);
			}
		}
	}

	
}
