/// <summary>
/// Shrinks the attached UITexture to 95% while pressed and restores it on release, always relative
/// to the scale cached in Start, so later scale changes get overwritten.
/// </summary>
public class UITextureButtonScale : UnityEngine.MonoBehaviour {
	private const float pressScale = 0.95f;
	
	UITexture _sprite;
	UnityEngine.Vector3 origScale;
	
	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent(typeof(UITexture)) as UITexture;	
		
		origScale = _sprite.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnPress(bool p)
	{
		if(p == true)
		{
			_sprite.transform.localScale = origScale * pressScale;
		}
		else
		{
			_sprite.transform.localScale = origScale;
		}
	}
	
}
