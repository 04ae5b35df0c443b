using UnityEngine;

public class GameOverReplayButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
        
	}
	
    void OnClick()
    {
        // Replay only runs while the parent game-over panel is active.
        if (!transform.parent.gameObject.active)
        {
            return;
        }
        GameView.GetInstance().Replay();

    }

	// Update is called once per frame
	void Update () {
	
	}
}
