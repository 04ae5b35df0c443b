using UnityEngine;                    

public class PauseBackButton1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		// Engine is destroyed before the menu view so play stops first.
		GameEngine.GetInstance().GameDestroy();
		GameView.GetInstance().BackMainMenuEx();
		MusicManager.GetInstance().PlayBGM(MusicManager.BGM_CLIP_MAINMENU, 100);
		
		AdBannerManager.GetInstance().ShowInterstitialAD();	}
}
