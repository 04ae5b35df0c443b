/*
 * Shows a stage-complete badge when Show(true) is called. The badge holds at triple size for 30
 * frames, then moves up 250 units over 1 s while shrinking back to scale 1 over the next 30
 * frames. It is hidden by zero scale.
 */
using UnityEngine;  

public class StageCompletePanel : MonoBehaviour {
	private const int LAST_FRAME = 30;
	private const int FLY_FRAME = 30;
	
	private const float SCALE_FACTOR = 3;
	
	private int frameIndex;
	
	private static StageCompletePanel _instance = null;	
	
	private Vector3 origPostion;
	private Vector3 targetPosition;

	private bool _show = false;

	// Use this for initialization
	void Start () {
		_instance = this;

		origPostion = this.transform.localPosition;
		// The badge flies to a point 250 units above where it was placed in the scene; Show resets
		// it to that starting place.
		targetPosition = new Vector3(origPostion.x, origPostion.y+250, origPostion.z);

		transform.localScale = new Vector3(0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(_show == false){
			return ;
		}
		
		frameIndex++;

		if(frameIndex == FLY_FRAME){
			iTween.MoveTo(this.gameObject, iTween.Hash("position", targetPosition, "time", 1, "islocal", true				                                       
			     ));
		}

		if(frameIndex > FLY_FRAME && frameIndex <= FLY_FRAME+LAST_FRAME){
			// The scale falls linearly from 3 to 1. Frame 31 gives 1 + 2 × (1 − 1/30) ≈ 2.93,
			// frame 45 gives 2, and frame 60 gives 1. After that the scale stays at 1.
			transform.localScale = new Vector3(1+(SCALE_FACTOR-1)*(1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME), 1+(SCALE_FACTOR-1)*(1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME), 1+(SCALE_FACTOR-1)*(1-(frameIndex-FLY_FRAME)/(float)FLY_FRAME));	
		}else if(frameIndex == FLY_FRAME+LAST_FRAME){
			transform.localScale= new Vector3(1, 1, 1);	
		}
	}

	public static StageCompletePanel GetInstance(){
		return _instance;
	}
	
	/// <summary>
	/// A second Show(true) while shown returns early, so the sound and animation do not restart.
	/// Show(false) hides the badge and lets the next Show(true) play again.
	/// </summary>
	public void Show(bool v){
		if(v == true){
			if(_show == true){
				return ;
			}
			this.transform.localScale = new Vector3(SCALE_FACTOR, SCALE_FACTOR, SCALE_FACTOR);	
			this.transform.localPosition = origPostion;
			frameIndex = 0;
			_show = true;
			
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_STAGE_COMPLETE, 100, 2);
		}else{
			this.transform.localScale = new Vector3(0, 0, 0);
			_show = false;
		}
	}
}
