/*
 * Floating score label that shows the value given by SetScore and shrinks by 1% every frame.
 */
using UnityEngine;

public class ScoreBulet : MonoBehaviour {
	private int _score;
	private UILabel _scoreLabel;
	private const float SCALE_STEP = 0.99f;
    private float scaleFactor;

    // Use this for initialization
    void Start () {
		_scoreLabel = transform.Find("ScoreLabel").GetComponent(typeof(UILabel)) as UILabel;
		scaleFactor = SCALE_STEP;
	}
	
	// Update is called once per frame
	void Update () {
		_scoreLabel.text = _score.ToString();
		transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		// The scale is 0.99 to the power of the frames elapsed, about 0.37 after 100 frames.
		scaleFactor *= SCALE_STEP;
	}

    public void SetScore(int v){
		_score = v;
	}

	public int GetScore(){
		return _score;
	}
}
