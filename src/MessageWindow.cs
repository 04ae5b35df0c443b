/*
 * Holds at most one dialog at a time in _window, built from a prefab for a message, a warning or a
 * gold-corn purchase, and each such Show call first destroys the previous dialog through Hide. A
 * house ad window is tracked separately. The Facebook window is an existing object that is
 * switched active rather than created. _type records which dialog was opened last, and click
 * scripts read it through Type to decide what OK does.
 */
using UnityEngine;

public class MessageWindow : MonoBehaviour
{
    public GameObject messageWindowPrefab;

    public GameObject goldCornsPurchaseWindowPrefab;

    public GameObject houseAdWindowPrefab;

    public GameObject facebookWindowPrefab;

    /// <summary>
    /// Only this object is checked by IsMessageWindowOn and destroyed by Hide. The house ad and
    /// Facebook windows are left alone.
    /// </summary>
    private GameObject _window;
    private GameObject _houseAdWindow;
    public GameObject _facebookWindow;

    private static MessageWindow _instance;

    /// <summary>
    /// Keeps its value after Hide and CloseFacebookWindow, so Type reports the last dialog shown
    /// until another one opens.
    /// </summary>
    private int _type;

    public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM = 1;
    public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM = 2;
    public const int MESSAGE_WINDOW_WARNING = 3;
	public const int MESSAGE_WINDOW_PRUCHASE_CORNS = 4;
	public const int MESSAGE_WINDOW_PURCHASE_IN_GAME = 5;
	public const int MESSAGE_WINDOW_CUSTOMER_REVIEW = 6;
	public const int MESSAGE_WINDOW_WATCH_VIDEO = 8;
    public const int MESSAGE_WINDOW_SJQ2 = 9;
	public const int MESSAGE_WINDOW_QUIT_GAME = 10;
	public const int MESSAGE_WINDOW_FACEBOOK_LOGIN = 11;

    public const int MESSAGE_WINDOW_FACEBOOK = 12;

	// Start is called before the first frame update
	void Start()
    {
		_instance = this;
    }

	public static MessageWindow GetInstance()
	{
		return _instance;
	}

    public bool IsMessageWindowOn()
    {
        if (_window != null)
        {
            return true;
        }

        return false;
    }

    public void ShowWarning(string message)
    {
        Hide();

		_window = Instantiate(messageWindowPrefab) as GameObject;

        _window.transform.parent = this.transform;
		_window.transform.localScale = new Vector3(1, 1, 1);
        // The different local z values (-11 here, and -9, -10, -5 and -6 elsewhere) set the
        // windows' depth relative to one another.
        _window.transform.localPosition = new Vector3(0, 0, -11);


        UILabel messageLabel;


        // Transform.Find returns null when the prefab has no child with this name, and the
        // GetComponent call would then throw.
        UILabel titleLabel = _window.transform.Find("Label").GetComponent(typeof(UILabel)) as UILabel;

        messageLabel = _window.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;

        messageLabel.text = message;

        titleLabel.text = "";

        UIImageButton okButton = _window.transform.Find("OKButton").GetComponent(typeof(UIImageButton)) as UIImageButton;
        UIImageButton noButton = _window.transform.Find("NOButton").GetComponent(typeof(UIImageButton)) as UIImageButton;

        // A warning has a single button. OK is hidden by zero scale and the NO button is
        // relabelled, so the warning is dismissed through the NO button's click handler.
        okButton.transform.localScale = new Vector3(0, 0, 0);

        UILabel noLabel = noButton.transform.Find ("Label").GetComponent (typeof(UILabel)) as UILabel;
		noLabel.text = "OK";
		_type = MESSAGE_WINDOW_WARNING;
    }

    public void ShowMessage(string title, string message, int type)
    {
        Hide();

        _window = Instantiate(messageWindowPrefab) as GameObject;

        _window.transform.parent = this.transform;
		_window.transform.localScale = new Vector3 (1f, 1f, 1f);
        _window.transform.localPosition = new Vector3(0, 0, -9);


        UILabel messageLabel;


        UILabel titleLabel = _window.transform.Find("Label").GetComponent(typeof(UILabel)) as UILabel;

        messageLabel = _window.transform.Find("Message-Label").GetComponent(typeof(UILabel)) as UILabel;

        messageLabel.text = message;

        titleLabel.text = title;

        _type = type;
    }

    public void CloseHouseAdWindow()
    {
        if (_houseAdWindow != null)
        {
            Destroy(_houseAdWindow);
            _houseAdWindow = null;
        }
    }

    public void ShowHouseAdWindow()
    {
        // A second call while the ad window exists does nothing, and it does not hide the current
        // dialog either.
        if (_houseAdWindow != null)
        {
            return;
        }

        Hide();

        _houseAdWindow = Instantiate(houseAdWindowPrefab) as GameObject;

        _houseAdWindow.transform.parent = this.transform;
        _houseAdWindow.transform.localScale = new Vector3(1f, 1f, 1f);
        _houseAdWindow.transform.localPosition = new Vector3(0, 0, -10);
    }

    public void PurchaseGoldCorns()
    {
        Hide();

        _window = Instantiate(goldCornsPurchaseWindowPrefab) as GameObject;

        _window.transform.parent = this.transform;
        _window.transform.localScale = new Vector3(1, 1, 1);
        _window.transform.localPosition = new Vector3(0, 0, -5);

        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;

    }

    public void Hide()
    {
        if (_window != null)
        {
            Destroy(_window);
            _window = null;
        }
    }

    public void ShowFacebookWindow()
    {
        Hide();
        // This window is reused rather than instantiated, so it must already be assigned in the
        // scene. It is re-parented each time it opens.
        _facebookWindow.SetActive(true);
        _facebookWindow.transform.parent = this.transform;
        _facebookWindow.transform.localScale = new Vector3(1f, 1f, 1f);
        _facebookWindow.transform.localPosition = new Vector3(0, 0, -6);



        _type = MESSAGE_WINDOW_FACEBOOK;

    }

    public void CloseFacebookWindow()
    {
        _facebookWindow.SetActive(false);
    }

	public int Type
    {
        get
        {
            return _type;
        }
    }

}
