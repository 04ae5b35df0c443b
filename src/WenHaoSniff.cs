/*
 * Bobs the object 5 units up and back while the sniff flag is set. Sniff(true) starts a local move
 * to 5 above the Start position, and each finished move queues the opposite one through iTween
 * completion callbacks. A second callback pair alternates the scale between two sizes and does not
 * check the flag.
 */
using UnityEngine;

public class WenHaoSniff : MonoBehaviour {

	private Vector3 scaleMin = new Vector3(120.0f,84.0f,1.0f);
	private Vector3 scaleMax = new Vector3(130.0f,91.0f,1.0f);
	private float tweenTime;
	private float rotateSpeed;
	private UISprite _sprite;
	private Vector3 origPosition;
	private bool sniff;
	// Use this for initialization
	void Start () {
		tweenTime = 0.2f;
		rotateSpeed = 100.0f;
		_sprite = GetComponent(typeof(UISprite)) as UISprite; 
		// The bob is relative to this Start position; later moves of the object are not picked up.
		origPosition = transform.localPosition;
		sniff = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(sniff)
		{

		}
	} 
	
	private void FadeInFinish()
	{
		// Each scale tween's completion starts the other, so once begun they alternate every 0.2 s
		// with nothing here to stop them.
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",scaleMin,"time",tweenTime,"islocal",true,"onComplete", "FadeOutFinish", "onCompleteTarget", gameObject));
	}
	
	private void FadeOutFinish()
	{
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",scaleMax,"time",tweenTime,"islocal",true,"onComplete", "FadeInFinish", "onCompleteTarget", gameObject));
		
	}

	private void MoveUpFinish()
	{
		if(!sniff)return;
		iTween.MoveTo(this.gameObject,iTween.Hash("position",origPosition,"time",tweenTime,"islocal",true,"onComplete", "MoveDownFinish", "onCompleteTarget", gameObject));
	}
	
	private void MoveDownFinish()
	{
		if(!sniff)return;
		iTween.MoveTo(this.gameObject,iTween.Hash("position",new Vector3(origPosition.x,origPosition.y+5.0f,origPosition.z),"time",tweenTime,"islocal",true,"onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
	}

	public void Sniff(bool f)
	{
		// Clearing the flag lets the running move finish and then ends the chain, which can leave
		// the object 5 units high.
		sniff = f;
		
		if(f)
		{
			iTween.MoveTo(this.gameObject,iTween.Hash("position",new Vector3(origPosition.x,origPosition.y+5.0f,origPosition.z),"time",tweenTime,"islocal",true,"onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
		}
	}
}
