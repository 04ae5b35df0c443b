/*
 * Closes the pause window, shows the system menu and destroys the game.
 */
using UnityEngine;

public class PauseBackButton : MonoBehaviour {

	void OnClick()
	{
		PauseWindow.GetInstance().Hide();
		GameWindow.GetInstance().DisplaySystemMenuPanel(true);
		GameEngine.GetInstance().GameDestroy();
	}
}
