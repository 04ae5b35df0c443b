/*
 * Plays the click sound and moves the map panel back to its first map.
 */
using UnityEngine;

public class MapPrevButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MapPanel.GetInstance().NotifyPrevMapButtonClicked();
	}
}
