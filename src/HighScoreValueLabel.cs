using UnityEngine;   

/// <summary>
/// Shows the stored high score, refreshed every frame.
/// </summary>
public class HighScoreValueLabel : MonoBehaviour {
	private UILabel _label;

	// Use this for initialization
	void Start () {
		_label = (UILabel)transform.GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		_label.text = UserManager.GetInstance().GetHighScore().ToString();
	}
}
