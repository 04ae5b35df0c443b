/*
 * Registers itself as a static instance in Start; GetInstance returns null until then.
 */
using UnityEngine;  

public class GameWindow : MonoBehaviour {
	private static GameWindow _instance = null;
	
	// Use this for initialization
	void Start (){
		_instance = this;
	}
	
	public static GameWindow GetInstance(){
		return _instance;
	}
	
	public void DisplaySystemMenuPanel(bool flag){
		if(flag == true){
		}
	}
}
