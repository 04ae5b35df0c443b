using UnityEngine; 

/// <summary>
/// Shows Stage as stored, with no offset.
/// </summary>
public class GameViewStageLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		_label.text = "Stage " + GameView.GetInstance().Stage.ToString();
	}
}
