/*
 * Pulses a sprite while the sniff flag is on: each frame raises its alpha by 0.03 and wraps it
 * back to 0.6 after passing 1.0. Two iTween color callbacks can also alternate full and 0.6 alpha,
 * each queuing the other until the flag is cleared.
 */
using UnityEngine;

public class ArrowSniff : MonoBehaviour {

	private float alphaLevel = 0.6f;
	private float alphaStep = 0.03f;
	private float tweenTime;
	private UISprite _sprite;
	private bool sniff;

	// Use this for initialization
	void Start () {

		tweenTime = 0.2f;
		_sprite = transform.GetComponent(typeof(UISprite)) as UISprite;
		sniff = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(sniff)
		{
			_sprite.alpha += alphaStep;

			// From 0.6, alpha passes 1.0 after 14 frames (1.02) and drops back to 0.6.
			if(_sprite.alpha > 1.0f)
			{
				_sprite.alpha = alphaLevel;
			}
			_sprite.MarkAsChanged();
		}
	} 

	private void FadeInFinish()
	{
		// This guard ends the color chain once sniff is false.
		if(!sniff)return;

		Debug.Log("Arrow sniff pang");
		iTween.ColorTo(gameObject,iTween.Hash("color",new Color(1.0f,1.0f,1.0f,1.0f),"time",tweenTime,"onComplete", "FadeOutFinish", "onCompleteTarget", gameObject));

	}
	
	private void FadeOutFinish()
	{
		if(!sniff)return;
		Debug.Log("Arrow sniff ping");
		iTween.ColorTo(gameObject,iTween.Hash("color",new Color(1.0f,1.0f,1.0f,0.6f),"time",tweenTime,"onComplete", "FadeInFinish", "onCompleteTarget", gameObject));
		
	}

	public void Sniff(bool f)
	{
		sniff = f;

		if(f)
		{
	
		}
		else
		{
			// Turning off leaves the sprite at the resting 0.6 alpha rather than wherever the ramp
			// stopped.
			_sprite.alpha = alphaLevel;
		}
	}
}
