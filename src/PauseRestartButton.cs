/*
 * Closes the pause window and shows the system menu, then destroys and restarts the game in that
 * order.
 */
using UnityEngine;

public class PauseRestartButton : MonoBehaviour {

	void OnClick()
	{
		PauseWindow.GetInstance().Hide();
		GameWindow.GetInstance().DisplaySystemMenuPanel(true);
		GameEngine.GetInstance().GameDestroy();
		GameEngine.GetInstance().GameStart();
	}
}
