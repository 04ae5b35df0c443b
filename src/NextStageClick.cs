/*
 * Starts the next stage when clicked outside playing time. SetStage draws a stage number as a
 * group number and a position from 1 to 8 using three digit sprites.
 */
using UnityEngine;    

public class NextStageClick : MonoBehaviour {
	public NextStageClick(){
		
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnClick(){
		if(GameEngine.GetInstance().GameTimePlaying() == true){
			return ;
		}
		
		GameView.GetInstance().NextStage();
	}
	
	public void SetStage(int stage){
		UISprite sprite1 = (UISprite)transform.Find("Number1").GetComponent(typeof(UISprite));
		UISprite sprite2 = (UISprite)transform.Find("Number2").GetComponent(typeof(UISprite));
		UISprite sprite3 = (UISprite)transform.Find("Number3").GetComponent(typeof(UISprite));

		// Stages fall into groups of 8. Stage 10 gives n1 = 9/8+1 = 2 and n2 = 2. Stage 16 gives
		// n1 = 2 and n2 = 0, which becomes 8.
		int n1 = (stage -1)/ 8 + 1;
		int n2 = stage % 8;
		if(n2 == 0){
			n2 = 8;
		}

		sprite1.spriteName = n1.ToString();
		sprite2.spriteName = n2.ToString();

		// Above 72, n1 reaches 10 or more. Number3 then shows "1" and Number1 shows n1-10, so
		// stage 73 shows "1" and "0".
		if(stage > 72){
			sprite3.alpha = 1;
			sprite3.spriteName = "1";
			sprite1.spriteName = ((n1-10).ToString());
		}else{
			sprite3.alpha = 0;
		}
	}
}
