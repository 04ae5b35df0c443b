using UnityEngine; 

/// <summary>
/// Rewrites the text every frame from GameView.Target.
/// </summary>
public class GameViewTargetLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		_label.text = "Target " + GameView.GetInstance().Target.ToString();
	}
}
