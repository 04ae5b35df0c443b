using UnityEngine;                    

public class PauseContinueButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		GameView.GetInstance().GameResume();
		
	}
}
