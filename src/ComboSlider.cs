/*
 * Exposes one fill bar through a static instance that Start sets, so GetInstance returns null
 * until then; UpdateAmt writes its value straight to the fill amount.
 */
using UnityEngine;

public class ComboSlider : MonoBehaviour {
    private static ComboSlider _instance;

    private UIFilledSprite _fillSprite ;

	// Use this for initialization
	void Start () {
        _instance = this;

        _fillSprite = transform.Find("FilledSprite (ButtonBackground)").GetComponent(typeof(UIFilledSprite)) as UIFilledSprite;
        _fillSprite.fillAmount = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static ComboSlider GetInstance()
    {
        return _instance;
    }

    public void UpdateAmt(float a)
    {
        _fillSprite.fillAmount = a;
    }
}
