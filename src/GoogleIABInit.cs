using UnityEngine;

public class GoogleIABInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("GoogleIABEventListener  start  call query items");
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
