using UnityEngine;

public class Purchase5Minutes : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		
		// Blocks a second purchase while an earlier one is still pending.
		if(IAPConnection.GetInstance().Purchasing)
		{
			MessageWindow.GetInstance().ShowWarning("Processing the previous request...Hold on please");
			return;
		}
		IAPConnection.GetInstance().Buy5Min();
	}
}
