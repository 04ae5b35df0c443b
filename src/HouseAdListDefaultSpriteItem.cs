using UnityEngine;

public class HouseAdListDefaultSpriteItem : MonoBehaviour {

	/// <summary>
	/// Fallback promotion shown before remote pictures load; a click opens its store page directly
	/// and is not counted in analytics.
	/// </summary>
	public string packageId = "com.example.GemQuestSuperHero";//广告打开时
	public string iTunesId = "YOUR_ITUNES_APP_ID";
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	//点击广告的实现，这个方法在这个GameObject的OnClick属性中进行了设置
	public void OnClick() {
		string url = "market://details?id=" + this.packageId;
		Application.OpenURL(url);
	}
}
