using UnityEngine;

public class TheChartButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opens the chart view.
	/// </summary>
	void OnClick()
	{
		
		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_CHART);
	}
}
