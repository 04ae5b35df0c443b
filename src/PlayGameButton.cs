/*
 * Starts a new game: with no progress past stage 1 it sets the stage to 1 and opens a view;
 * otherwise it asks for confirmation first.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour {

	void OnClick()
	{
		if(UserManager.GetInstance().Stage <= 1)
		{
			UserManager.GetInstance().Stage = 1;//Just to make sure
			// After stage is set to 1, 1%8 is 1, so the map branch is taken.
			if(UserManager.GetInstance().Stage%8 == 1)
			{
				UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
			}
			else
			{
				UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_LEVEL);
			}
		}
		else
		{
			MessageWindow.GetInstance().ShowMessage("Are you sure?","Your record will lost and you will start from leve 1-1, go on?",MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM);
		}
	}
}
