/*
 * Shows a score multiplier badge from x2 to x5 that fades and flickers for 10000 ms after
 * scoreSetTime. GetScoreFactor returns the multiplier, with 1 when none is active. Update clears
 * the factor when the window runs out.
 */
using UnityEngine;   

public class TotemPanel : MonoBehaviour {
	
	private static TotemPanel _instance = null;	

	private UISprite _totemSprite;
	private ParticleEmitter _totemEye1;
	private ParticleEmitter _totemEye2;

	private const int FACTOR_LAST_TIME = 10000;	// 持续时间
	
	private int scoreFactor = 0;
	/// <summary>
	/// The start of the multiplier window; Update measures elapsed milliseconds from this time.
	/// </summary>
	private System.DateTime scoreSetTime;

	private UISprite _scoreFactorSprite;
	private ScoreFactorSplash _splashSprite;
	
	// Use this for initialization
	void Start () {
		_instance = this;
		
		_totemSprite = (UISprite)transform.Find("Sprite (TotemGreen)").GetComponent(typeof(UISprite));
		_totemEye1 = (ParticleEmitter)transform.Find("TotemEyeFireLeft").GetComponent(typeof(ParticleEmitter));		
		_totemEye2 = (ParticleEmitter)transform.Find("TotemEyeFireRight").GetComponent(typeof(ParticleEmitter));		
		
		_scoreFactorSprite = (UISprite)transform.Find("Sprite (x2)").GetComponent(typeof(UISprite));

		scoreFactor = 0;
		_scoreFactorSprite.alpha = 0;
		_splashSprite = (ScoreFactorSplash)_scoreFactorSprite.GetComponent(typeof(ScoreFactorSplash));
		_splashSprite.Splash(false);
		
		ShowTotem(-1);
	}

	// Update is called once per frame
	void Update () {
		System.DateTime now = System.DateTime.Now;

		// Wall-clock milliseconds since scoreSetTime; past 10000 the badge is hidden and the
		// factor is reset to 0.
		float costTime = (float)(now.Subtract(scoreSetTime).TotalMilliseconds);
		if(costTime > FACTOR_LAST_TIME){
			_scoreFactorSprite.alpha = 0;
			scoreFactor = 0;
			_splashSprite.Splash(false);
			return ;
		}

		// The fade starts above full opacity. At 2000 ms the alpha is 1.0, at 5000 ms it is 0.7,
		// and at 10000 ms it is 0.2, just before the badge disappears.
		_scoreFactorSprite.alpha = 1.2f - costTime/FACTOR_LAST_TIME;

		// Only factors 2 to 5 have a sprite and a flicker; any other value hides the badge.
		switch(scoreFactor){
		case 2:
			_scoreFactorSprite.spriteName = "x2";
			_splashSprite.Splash(true);
			break;
		case 3:
			_scoreFactorSprite.spriteName = "x3";
			_splashSprite.Splash(true);
			break;
		case 4:
			_scoreFactorSprite.spriteName = "x4";
			_splashSprite.Splash(true);
			break;
		case 5:
			_scoreFactorSprite.spriteName = "x5";
			_splashSprite.Splash(true);
			break;
		default:
			_scoreFactorSprite.alpha = 0;
			_splashSprite.Splash(false);
			break;
		}
	}
	
	public static TotemPanel GetInstance(){
		return _instance;
	}
	
	public int GetScoreFactor(){
		// Zero or a negative factor means no bonus, so callers always get at least 1 to multiply
		// by.
		return scoreFactor <= 0 ? 1 : scoreFactor;
	}
	
	public void ShowTotem(int type){
	}
}
