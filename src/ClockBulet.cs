/*
 * Time-bonus sprite that rises briefly, then eases toward the fixed local point (90, 700). When
 * its frame count is reached it adds one second to the game clock and destroys itself. All motion
 * is counted in frames, not time.
 */
using UnityEngine;

public class ClockBulet : MonoBehaviour {
	private int _frames;
	
	private float _targetX;
	private float _targetY;
	
	private Vector3 _targetPos;
	private const int FLY_FRAMES = 60;

	private int WAIT_FRAMES = 20;
	private float _speedFacter;
	private int _aiIndex;
	
	// Use this for initialization
	void Start () {
		_frames = 0; 
        _targetX = 90;
        _targetY = 700;
        // Integer Random.Range excludes the upper bound, so WAIT_FRAMES is 10 to 19, and each
        // frame below it rises 2 units.
        WAIT_FRAMES = Random.Range(10, 20);
		_targetPos = new Vector3(_targetX, _targetY, transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		_frames += 1;
		if(_frames < WAIT_FRAMES){
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2, transform.localPosition.z);
		}else if(_frames < FLY_FRAMES){
			// Trace with WAIT_FRAMES 15: flight runs frames 15 to 59, and the share of the
			// remaining distance covered per frame grows 0.01, 0.02, up to 0.45. Frame 60 adds the
			// time.
			_speedFacter += 0.010f;
			float dX = _targetPos.x - transform.localPosition.x;
			float dY = _targetPos.y - transform.localPosition.y;
			transform.localPosition = new Vector3(transform.localPosition.x + dX * _speedFacter, transform.localPosition.y + dY * _speedFacter, transform.localPosition.z);
		}else{
            GameEngine.GetInstance().AddTime(1.0f);
            Destroy (gameObject);
		}
	}
}
