using UnityEngine;

public class ContinueGoButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hands control back to the game view to finish the cleared-stage flow.
	/// </summary>
	void OnClick()
	{
		GameView.GetInstance().NotifyGameClearFinishExt();
	}
}
