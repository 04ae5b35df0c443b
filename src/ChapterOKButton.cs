using UnityEngine;

public class ChapterOKButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		// At or beyond the final stage the player returns to the main view with a completion
		// message; otherwise the map is shown.
		if(UserManager.GetInstance().Stage >= MapPanel.MAX_STAGE)//final stage
		{
			UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
			MessageWindow.GetInstance().ShowMessage("Congratulations!","Wow! You cleared all the levels! Download our \"Super Jewels Quest \" free now?",MessageWindow.MESSAGE_WINDOW_SJQ2);
		}
		else
		{
			UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
		}
	}
}
