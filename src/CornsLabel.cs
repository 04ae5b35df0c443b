using UnityEngine;

public class CornsLabel : MonoBehaviour {

    private UILabel _label;
	// Use this for initialization
	void Start () {
        _label = GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {

        // Rewrites the coin count every frame so it reflects any change without an event.
        _label.text = UserManager.GetInstance().Corns.ToString();
	}
}
