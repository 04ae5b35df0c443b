/*
 * Switches the UI to the about view when clicked.
 */
using UnityEngine;

public class AboutButton : MonoBehaviour {
	private static int _score = 1000;

	void OnClick()
	{

		 UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_ABOUT);
	}
}
