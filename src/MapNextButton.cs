/*
 * Plays the click sound and moves the map panel to its second map.
 */
using UnityEngine;

public class MapNextButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MapPanel.GetInstance().NotifyNextMapButtonClicked();
	}
}
