using UnityEngine; 

public class NewHighScoreOKButton : MonoBehaviour {
	public NewHighScoreOKButton(){
		
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick(){
		UIInput input = (UIInput)transform.parent.Find("Input").GetComponent(typeof(UIInput));

		// A blank name is stored as HIGH SCORE so the table never shows an empty name.
		if(input.text.Equals(string.Empty) == true){

			GameView.GetInstance().NewScoreInputComplete("HIGH SCORE");

		}else{

			GameView.GetInstance().NewScoreInputComplete(input.text);

		}
	}

}
