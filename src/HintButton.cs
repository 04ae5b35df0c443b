/*
 * On click, spends HINT_COST_CORNS coins on a GameEngine hint. It acts only while game time is
 * playing; otherwise it logs. If the balance is short, it offers a purchase message instead.
 */
using UnityEngine;                    

public class HintButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		if(GameEngine.GetInstance().GameTimePlaying() == false){
			Debug.Log("ChuiButton OnClick   but not playing");
			return ;
		}

		if(UserManager.GetInstance().Corns < UserManager.GetInstance().HINT_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return ;
		}

		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MGIC_ORIG, 100, 3);

		// Coins are deducted after the hint runs, and the check above ensures the balance covers
		// them.
		GameEngine.GetInstance().Hint();

		UserManager.GetInstance().UseCorns(UserManager.GetInstance().HINT_COST_CORNS);
		Umeng.GA.Use("pHint", 1, 50);
	}
}
