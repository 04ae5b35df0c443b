using UnityEngine;

public class ChapterLabel : MonoBehaviour 
{
	private UILabel _label;


	// Use this for initialization
	void Start()
	{
		_label = GetComponent(typeof(UILabel)) as UILabel;

	}
	
	// Update is called once per frame
	void Update () 
	{

		// Same (stage + 2) / 8 mapping as ChapterIcon but without wrapping, so the label reads
		// chapters up to 16.
		int theChapter = (UserManager.GetInstance().Stage+2)/MapPanel.GetInstance().CityNumPerStage;//current level should represent the correct chapter


		_label.text = "Chapter "+theChapter.ToString()+"\nComplete!";
	}
}
