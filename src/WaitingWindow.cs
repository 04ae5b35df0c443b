/*
 * Shows one waiting dialog from a prefab with a message. The dialog is removed either on request
 * or once its timeout in seconds has passed, which Update checks every frame. The class also
 * remembers which operation is being waited for, so other code can ask whether a product request
 * or a purchase is pending.
 */
using UnityEngine;

public class WaitingWindow : MonoBehaviour
{
    public GameObject waitingWindowPrefab;

    public const int WAITING_REQUEST_PRODUCT = 1;
    public const int WAITING_BUY_PRODUCT = 2;

    private static WaitingWindow _instance;

    private GameObject _window;

    private int _waitEvent;
    private int _timeout;
    private System.DateTime _startTime;

    // Start is called before the first frame update
    void Start()
    {
        _instance = this;

        _waitEvent = -1;
    }

    // Update is called once per frame
    void Update()
    {

        // With a timeout of 10, the window is removed on the first frame after more than 10
        // seconds. This branch is the only place _waitEvent returns to -1.
        if (System.DateTime.Now.Subtract(_startTime).TotalSeconds > _timeout)
        {
            if (_window)
            {
                Destroy(_window);
                _window = null;

                _waitEvent = -1;
            }
        }

    }

    public static WaitingWindow GetInstance()
    {
        return _instance;
    }

    public void DisplayWaitingWindow(string message, int waitEvent, int timeout)
    {
        if (_window)
        {
            Destroy(_window);
        }

        _window = Instantiate(waitingWindowPrefab) as GameObject;

        UILabel messageLabel = _window.transform.Find("WaitingLabel").GetComponent(typeof(UILabel)) as UILabel;

        messageLabel.text = message;

        _waitEvent = waitEvent;
        _timeout = timeout;

        _startTime = System.DateTime.Now;

    }

    public void HideWaitingWindow()
    {
        if (_window)
        {
            Destroy(_window);
            _window = null;
        }
    }

    public bool IsWaitingRequestProductInfo()
    {
        return _waitEvent == WAITING_REQUEST_PRODUCT;

    }

    public bool IsWaitingBuy()
    {
        return _waitEvent == WAITING_BUY_PRODUCT;

    }
}
