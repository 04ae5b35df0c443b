/*
 * On click, restarts the level through GameView. Stage 1 is free; any other stage needs
 * CONTINUE_COST_CORNS coins, or a purchase message appears instead.
 */
using UnityEngine;                    

public class PauseNewGameButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){

		if(UserManager.GetInstance().Stage == 1){
			GameView.GetInstance().RestartLevel();
			return;
		}
		
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			
			return ;
		}
		
		// Coins are deducted only on this path, after the restart call. A sound, an analytics
		// event and an interstitial ad follow.
		GameView.GetInstance().RestartLevel();

		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);
		
		Umeng.GA.Use("pContinue", 1, 500);
		AdBannerManager.GetInstance().ShowInterstitialAD();		

	}
}
