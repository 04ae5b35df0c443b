/*
 * Keeps at most one pause window built from a prefab: Show destroys any existing copy before
 * creating a new one, and Hide destroys the copy if there is one.
 */
using UnityEngine;

public class PauseWindow : MonoBehaviour {

	public GameObject pauseWindowPrefab;
	private GameObject _currentWindow;
	/// <summary>
	/// Set in Start, so GetInstance returns null until then.
	/// </summary>
	private static PauseWindow _instance;

	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public static PauseWindow GetInstance()
	{return _instance;}

	public void Show()
	{
		if(_currentWindow!=null)
		{
			Destroy(_currentWindow);
			_currentWindow = null;
		}
		_currentWindow = Instantiate(pauseWindowPrefab) as GameObject;
	}

	public void Hide()
	{
		if(_currentWindow!=null)
		{
			Destroy(_currentWindow);
			_currentWindow = null;
		}
	}
}
