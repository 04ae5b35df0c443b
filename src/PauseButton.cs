using UnityEngine;                    

public class PauseButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		GameView.GetInstance().GamePause();
	}
}
