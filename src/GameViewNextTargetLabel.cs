using UnityEngine; 

/// <summary>
/// Caches its label but never writes it.
/// </summary>
public class GameViewNextTargetLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)transform.GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
