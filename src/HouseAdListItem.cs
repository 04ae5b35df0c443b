using UnityEngine;

public class HouseAdListItem : MonoBehaviour {
	private HouseAdList adList;
	private int _adIndex;
	public int AdIndex {
		get {
			return _adIndex;
		}
		set {
			_adIndex = value;
		}
	}
	// Use this for initialization
	void Start () {
		// Expects the HouseAdList on the direct parent, which is where HouseAdList places the
		// cloned textures.
		this.adList = transform.parent.GetComponent (typeof(HouseAdList)) as HouseAdList;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnClick () {
		MusicManager.GetInstance().PlayButtonClickSound();
		// AdIndex is -1 until a remote picture is assigned, and it is passed to the list
		// unchecked.
		this.adList.NotifyAdClicked (AdIndex);
	}
}
