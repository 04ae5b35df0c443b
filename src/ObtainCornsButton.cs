using UnityEngine;

public class ObtainCornsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Requests product info from the store connection rather than buying anything directly.
	/// </summary>
	void OnClick()
	{
		IAPConnection.GetInstance().ReadProductInfo();
	}



}
