/*
 * Shows a pulsing hint sprite beside a board cell and lets it fade out. Start registers the static
 * instance, hides the sprite and starts an iTween scale loop in which ScaleOutFinish and
 * ScaleInFinish start each other's tween on completion, so the pulse never stops. Show places and
 * turns the sprite next to the cell position from GameEngine and sets alpha to 1; Update then
 * lowers alpha every frame until it reaches 0.
 */
using UnityEngine;

public class GameHint : MonoBehaviour
{
	private static GameHint _instance;
	private UISprite _sprite;
	/// <summary>
	/// Subtracted from alpha once per frame, so a full alpha of 1 takes about 167 frames to reach
	/// 0.
	/// </summary>
	private float alphaStep = 0.006f;
	private Quaternion _origRotation;
	private float tweenTime = 0.1f;

	// Use this for initialization
	void Start ()
	{
		_instance = this;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_origRotation = this.transform.localRotation;
		_sprite.alpha = 0f;
		iTween.ScaleTo (gameObject, iTween.Hash (
			"scale", new Vector3 (130, 65, 1), "time", tweenTime, "islocal", true,
			"onComplete", "ScaleOutFinish", "onCompleteTarget", gameObject)
		);
	}

	/// <summary>
	/// iTween calls these methods by name on gameObject, so renaming them breaks the loop unless
	/// the onComplete strings change too.
	/// </summary>
	public void ScaleOutFinish ()
	{
		iTween.ScaleTo (gameObject, iTween.Hash (
			"scale", new Vector3 (110, 55, 1), "time", tweenTime, "islocal", true,
			"onComplete", "ScaleInFinish", "onCompleteTarget", gameObject)
		);
	}

	public void ScaleInFinish ()
	{
		iTween.ScaleTo (gameObject, iTween.Hash (
			"scale", new Vector3 (130, 65, 1), "time", tweenTime, "islocal", true,
			"onComplete", "ScaleOutFinish", "onCompleteTarget", gameObject)
		);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_sprite.alpha > alphaStep) {
			_sprite.alpha -= alphaStep;
		} else {
			_sprite.alpha = 0f;
		}
	}

	public static GameHint GetInstance ()
	{
		return _instance;
	}

	public void Show (int xCo, int yCo, int direction)
	{
		Vector3 pos_org = GameEngine.GetInstance ().GetCubePosition (xCo, yCo);
		// The original rotation is restored first so the Rotate calls below don't pile up across
		// repeated Show calls.
		this.transform.localRotation = _origRotation;
		switch (direction) {
		case (int)MarkPosition.BOTTOM:
			this.transform.localPosition = new Vector3 (pos_org.x, pos_org.y - 40f, pos_org.z - 2f);
			transform.Rotate (new Vector3 (0, 0, 1), (270f));
			break;
		case (int)MarkPosition.TOP:
			this.transform.localPosition = new Vector3 (pos_org.x, pos_org.y + 40f, pos_org.z - 2f);
			transform.Rotate (new Vector3 (0, 0, 1), (90f));
			break;
		case (int)MarkPosition.RIGHT:
			this.transform.localPosition = new Vector3 (pos_org.x + 40f, pos_org.y, pos_org.z - 2f);
			break;
		case (int)MarkPosition.LEFT:
			this.transform.localPosition = new Vector3 (pos_org.x - 40f, pos_org.y, pos_org.z - 2f);
			transform.Rotate (new Vector3 (0, 0, 1), (180f));
			break;
		}
		_sprite.alpha = 1f;
	}
}
