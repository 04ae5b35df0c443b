/*
 * Spawns floating text objects from a prefab under a given parent and styles their label by the
 * message's first character: '+' gets green in the number font, '-' red in the number font,
 * anything else yellow in the message font. The six-argument overload also sets scale and rise
 * speed.
 */
using UnityEngine;

public class FloatingTextManager : MonoBehaviour {
    public GameObject floatingTextPrefab;

    public UIFont _numberFont;
    public UIFont _messageFont;
    private static FloatingTextManager _instance;

    /// <summary>
    /// Holds only the most recently spawned text; each call overwrites it.
    /// </summary>
    private GameObject _currentText;

	// Use this for initialization
	void Start () {
        _instance = this;
	}

    public static FloatingTextManager GetInstance()
    {
        return _instance;
    }



    public void DisplayTextAt(Transform parent, float x, float y, string message, float scale, float floatSpeed)
    {

        _currentText = (GameObject)Instantiate(floatingTextPrefab);
        // Parented before scale and position are set, so both are taken in the parent's local
        // space.
        _currentText.transform.parent = parent;

        _currentText.transform.localScale = new Vector3(scale, scale, scale);

        _currentText.transform.localPosition = new Vector3(x, y, -2);

        FloatingText floatingTextScript = _currentText.GetComponent(typeof(FloatingText)) as FloatingText;

        // FloatingText's Start leaves Y_STEP alone, so the speed set here before Start runs still
        // applies.
        floatingTextScript.SetYStep(floatSpeed);

        UILabel label = _currentText.transform.Find("textLabel").GetComponent(typeof(UILabel)) as UILabel;
        label.text = message;

        // An empty message matches neither prefix and takes the yellow message-font branch.
        if (message.StartsWith("+"))
        {
            label.color = new Color(0f, 1f, 0f, 1.0f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else if (message.StartsWith("-"))
        {
            label.color = new Color(1f, 0f, 0f, 1.0f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else
        {
            label.color = new Color(1f, 1f, 0f, 1.0f);
            label.font = _messageFont;
            label.MakePixelPerfect();
        }

        // These lines run after the branch for every message, so this overload ends with white
        // text in the message font whatever the prefix.
        label.color = new Color(1f, 1f, 1f, 1.0f);
        label.font = _messageFont;
        label.MakePixelPerfect();

    }

    public void DisplayTextAt(Transform parent, float x, float y, string message)
    {
        _currentText = (GameObject)Instantiate(floatingTextPrefab);
        _currentText.transform.parent = parent;

        _currentText.transform.localScale = new Vector3(1, 1, 1);

        _currentText.transform.localPosition = new Vector3(x, y, -2);

        UILabel label = _currentText.transform.Find("textLabel").GetComponent(typeof(UILabel)) as UILabel;
        label.text = message;

        if (message.StartsWith("+"))
        {
            label.color = new Color(0f, 1f, 0f, 1.0f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else if (message.StartsWith("-"))
        {
            label.color = new Color(1f, 0f, 0f, 1.0f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else
        {
            label.color = new Color(1f, 1f, 0f, 1.0f);
            label.font = _messageFont;
            label.MakePixelPerfect();
        }
    }
}
