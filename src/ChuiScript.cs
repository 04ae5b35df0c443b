/*
 * Swings its object back and forth about the local z axis between 0 and 90 degrees, forever. Each
 * 0.2-second iTween names the other handler as its onComplete, so the two handlers form an endless
 * loop.
 */
using UnityEngine;

public class ChuiScript : MonoBehaviour {
	private static ChuiScript _instance;
    private float tweenTime = 0.2f;

    // Use this for initialization
    void Start () {
		_instance = this;
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", tweenTime, "islocal", true, "onComplete", "RotationFadeInComplete", "onCompleteTarget", this.gameObject));
    }

    /// <summary>
    /// iTween calls this by name through onComplete, so renaming either handler stops the loop
    /// without an error.
    /// </summary>
    private void RotationFadeInComplete() {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", tweenTime, "islocal", true, "onComplete", "RotationFadeOutComplete", "onCompleteTarget", this.gameObject));
    }

    private void RotationFadeOutComplete() {
        iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 90), "time", tweenTime, "islocal", true, "onComplete", "RotationFadeInComplete", "onCompleteTarget", this.gameObject));
    }

    // Update is called once per frame
    void Update () {
		
	}
	
	public static ChuiScript GetInstance(){
		return _instance;
	}
}
