/*
 * On click, shows the pause window and pauses the engine, unless the game is pending its end.
 */
using UnityEngine;     

public class SystemButton : MonoBehaviour {
	public SystemButton(){		
	}

	void OnClick(){
		if(GameEngine.GetInstance().GamePendingEnd() == true){
			return ;
		}

		PauseWindow.GetInstance().Show();		
		GameEngine.GetInstance().GamePause();
	}
}
