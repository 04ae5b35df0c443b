/*
 * Moves a UISlider toward a target in steps of 0.01 per frame. It forces a redraw of the
 * foreground each time, and SetValue accepts only targets from 0 to 1.
 */
using UnityEngine;  

public class NumberSlider : MonoBehaviour {
	private UISlider _slider;
	private UISlicedSprite _foreground;
	private const float STEP	= 0.01f;
	private float _value = -2;
	/// <summary>
	/// The negative start value means no target: Update does nothing until a valid SetValue.
	/// </summary>
	private float _targetValue = -2;

	// Use this for initialization
	void Start () {
		_slider = (UISlider)GetComponent(typeof(UISlider));
		_foreground = (UISlicedSprite)transform.Find("Foreground").GetComponent(typeof(UISlicedSprite));
	}
	
	// Update is called once per frame
	void Update () {
		if(_targetValue < 0) {
			return;
		}
		// Within one step it snaps to the target, so float steps never overshoot. Going from 0.2
		// to 0.5 takes about 30 frames.
		if(Mathf.Abs(_targetValue - _slider.sliderValue) <= STEP) {
			_slider.sliderValue = _targetValue;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
			return;
		}

		if(_targetValue < _slider.sliderValue) {
			_slider.sliderValue -= STEP;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
		}else if(_targetValue > _slider.sliderValue) {
			_slider.sliderValue += STEP;
			_foreground.MarkAsChanged();
			_slider.ForceUpdate();
		}
	}
	
	public void SetValue(float v) {
		if(v < 0 || v > 1) {
			return ;
		}
		
		_targetValue = v;
	}
}
