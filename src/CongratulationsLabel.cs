using UnityEngine;

public class CongratulationsLabel : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaling to zero hides the label, and scaling to 40 shows it, only once the final stage
		// is reached.
		if(UserManager.GetInstance().Stage >= MapPanel.MAX_STAGE)
		{
			transform.localScale = new Vector3(40.0f,40.0f,1.0f);
		}
		else
		{
			transform.localScale = new Vector3(0.0f,0.0f,1.0f);
		}
	}
}
