/*
 * On click during playing time, reshuffles the board through GameReinit for REFRESH_COST_CORNS
 * coins. It offers a purchase message if the balance is short, and logs if time is not playing.
 */
using UnityEngine;           

public class RefreshButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		if(GameEngine.GetInstance().GameTimePlaying() == false){
			Debug.Log("RefreshButton OnClick   but not playing");
			return ;
		}

		if(UserManager.GetInstance().Corns < UserManager.GetInstance().REFRESH_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return ;
		}
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 3);
		// The board is rebuilt before the coins are deducted; the check above ensures the balance
		// covers the cost.
		GameEngine.GetInstance().GameReinit();

		UserManager.GetInstance().UseCorns(UserManager.GetInstance().REFRESH_COST_CORNS);
		Umeng.GA.Use("pRefresh", 1, 300);
	}
}
