using UnityEngine;

public class ChapterIcon : MonoBehaviour 
{
	private UISprite _sprite;


	// Use this for initialization
	void Start()
	{
		_sprite = GetComponent(typeof(UISprite)) as UISprite;

	}
	
	// Update is called once per frame
	void Update () 
	{

		// Chapter = (stage + 2) / 8, for example stage 6 gives 1 and stage 14 gives 2; values
		// above 8 wrap so sprites city1 to city8 are reused on the second map.
		int theChapter = (UserManager.GetInstance().Stage+2)/8;//current level should represent the correct chapter
		if(theChapter>8)theChapter -=8;


		_sprite.spriteName = "city"+theChapter.ToString();
	}


}
