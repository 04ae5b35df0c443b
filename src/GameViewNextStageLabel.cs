/*
 * Each frame, shows the stage after GameView's Stage, and shows the sibling LevelComplete label
 * except when this text reads "Stage 1".
 */
using UnityEngine; 

public class GameViewNextStageLabel : MonoBehaviour {
	private UILabel _label;
	private UILabel _stageCompleteLabel;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)transform.GetComponent(typeof(UILabel));
		_stageCompleteLabel = (UILabel)transform.parent.Find("LevelComplete-Label").GetComponent(typeof(UILabel));

	}
	
	// Update is called once per frame
	void Update () {
		 _label.text = "Stage "+(GameView.GetInstance().Stage+1).ToString();

		 // The built text is compared, so this matches exactly when Stage is 0, which is the value
		 // GameStart sets.
		 if(_label.text.Equals("Stage 1")){				
				_stageCompleteLabel.alpha = 0;
				
			}else {				
				_stageCompleteLabel.alpha = 1;
			}		
	}
}
