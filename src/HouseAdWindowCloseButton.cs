/// <summary>
/// On click, plays the button sound, then closes the house ad window.
/// </summary>
public class HouseAdWindowCloseButton : UnityEngine.MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
	
	void OnClick () {
		MusicManager.GetInstance().PlayButtonClickSound();
		
		MessageWindow.GetInstance().CloseHouseAdWindow();
	}
}
