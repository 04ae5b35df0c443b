/// <summary>
/// Darkens the attached UITexture to 70% grey while pressed and restores white on release, using
/// the texture cached in Start.
/// </summary>
public class TextureButtonSplash : UnityEngine.MonoBehaviour {
    private UITexture _sprite;

    void Start() {
		_sprite = this.GetComponent(typeof(UITexture)) as UITexture;	
    }

    void Update() {
    }
	
	void OnPress(bool pressed)
	{
		if(pressed == true)
		{
			_sprite.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f, 1.0f);
		}
		else
		{
			_sprite.color = new UnityEngine.Color(1, 1, 1, 1);
		}
	}
}
