using UnityEngine;  

public class ScoreFactorSplash : MonoBehaviour {
	private int _splashIndex;
	private UISprite _sprite;
	private bool _splash;

	// Use this for initialization
	void Start () {
		_sprite = (UISprite)GetComponent(typeof(UISprite));
		_splash = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(_splash == false){
			// A stopped flicker leaves the sprite white, at the alpha its owner set.
			if(_splashIndex > 0){ _splashIndex = 0; _sprite.color = new Color(1, 1, 1, _sprite.alpha); }
			return;
		}

		_splashIndex++;
		// Full white one frame in four, tinted on the other three, giving a flicker.
		if(_splashIndex % 4 == 0){
			_sprite.color = new Color(1, 1, 1, 1);
		}else{
			_sprite.color = new Color(0.5f, 0.5f, 1, 1);
		}
	}

	public void Splash(bool v){
		_splash = v;
	}
}
