/*
 * Counts a UILabel's number toward a target by a step that shrinks as the gap closes. SetNumber
 * sets only the target; SetNumberIm jumps to the number at once.
 */
using UnityEngine; 

public class NumberLabel : MonoBehaviour {
	private int _number;	
	private int _targetNumber;
	private UILabel _label;
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		int step = 1;

		// The step never exceeds the gap, so the count lands exactly on the target. Gaps above 300
		// use 20, above 150 use 10, above 10 use 4, and the last 10 go by ones.
		if(Mathf.Abs(_targetNumber - _number) > 300){
			step = 20;
		}else if(Mathf.Abs(_targetNumber - _number) > 150){
			step = 10;
		}else if(Mathf.Abs(_targetNumber - _number) > 10){
			step = 4;
		}else{
			step = 1;
		}
		
		if(_number > _targetNumber){
			_number-=step;
			_label.text = _number.ToString();
		}else if(_number < _targetNumber){
			_number+=step;
			_label.text = _number.ToString();
		}else{
			_label.text = _number.ToString();
		}
	}
	
	public void SetNumber(int number){
		_targetNumber = number;
	}

	public void SetNumberIm(int number){
		_number = _targetNumber = number;
	}
}
