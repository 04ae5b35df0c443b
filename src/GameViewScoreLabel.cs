using UnityEngine; 

/// <summary>
/// Rewrites the text every frame from GameView.Score.
/// </summary>
public class GameViewScoreLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		_label.text = GameView.GetInstance().Score.ToString();
	}
}
