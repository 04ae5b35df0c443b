using UnityEngine;                    

public class PausePanelClick : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Tapping the pause panel anywhere resumes.
	/// </summary>
	void OnClick(){
		GameView.GetInstance().GameResume();
	}
}
