using UnityEngine; 

/// <summary>
/// Shows the stored user name, refreshed every frame.
/// </summary>
public class HighScoreLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)transform.GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		_label.text = UserManager.GetInstance().GetUserName();
	}
}
