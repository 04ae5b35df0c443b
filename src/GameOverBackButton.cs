using UnityEngine;

public class GameOverBackButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
        
	}
	
    void OnClick()
    {
        // Ignores clicks while the parent game-over panel is inactive.
        if (!transform.parent.gameObject.active) {
            return;
        }
        GameView.GetInstance().BackMainMenu();
        MusicManager.GetInstance().PlayBGM(MusicManager.BGM_CLIP_MAINMENU, 100);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
