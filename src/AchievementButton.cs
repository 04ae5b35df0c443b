/*
 * Button component whose click handler is empty, so a click has no effect.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour 
{

	void OnClick()
	{
	}
}
