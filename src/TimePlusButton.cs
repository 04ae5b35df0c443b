/*
 * On click during playing time, adds 60 to the engine's time for TIMEPLUS_COST_CORNS coins, and
 * offers a purchase message if the balance is short.
 */
using UnityEngine;                    

public class TimePlusButton : MonoBehaviour {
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
		
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().TIMEPLUS_COST_CORNS){
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold coins!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return ;
		}
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_CLOCK, 100, 3);
		// The time is added before the coins are deducted; the balance check above ensures the
		// coins are there.
		GameEngine.GetInstance().AddTime(60);		
		
		Umeng.GA.Use("pTime", 1, 60);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().TIMEPLUS_COST_CORNS);
	}
}
