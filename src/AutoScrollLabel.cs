/*
 * Scrolls the parent UIPanel upward at a constant speed until it reaches a fixed height, and moves
 * the panel's clip range the opposite way so the visible area stays put on screen while content
 * passes through it. Start records the original position and clip, ScrollFromStart restores them
 * and begins a run, and Update advances it each frame.
 */
using UnityEngine;

public class AutoScrollLabel : MonoBehaviour
{
    private static AutoScrollLabel _instance;

    private bool scrolling = false;

    float scrollSpeed = 20;
    /// <summary>
    /// Upper y limit: once the panel passes it, Update snaps the panel back to exactly this value
    /// and stops scrolling.
    /// </summary>
    float scrollYLevel = 2624;


    private Vector3 _panelOrigPosition;
    private UIPanel _panel;

    private float _origClipY;
    private float _yGap;

    void Start()
    {
        _instance = this;

        _panelOrigPosition = transform.parent.localPosition;

        _panel = transform.parent.GetComponent(typeof(UIPanel)) as UIPanel;
        _origClipY = _panel.clipRange.y;


        _yGap = _panelOrigPosition.y - _origClipY;
    }

    // Update is called once per frame
    void Update()
    {
        if (scrolling)
        {
            Vector3 panelPos = transform.parent.localPosition;
            if (panelPos.y > scrollYLevel)
            {
                transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, scrollYLevel, transform.parent.localPosition.z);
                scrolling = false;
            }
            else
            {
                transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y + scrollSpeed * Time.deltaTime, transform.parent.localPosition.z);

                // Example: at 20 units per second, after 2 seconds the panel sits 40 above its
                // origin, so clip y becomes _origClipY - 40.
                _panel.clipRange = new Vector4(_panel.clipRange.x,
                _origClipY - (transform.parent.localPosition.y - _panelOrigPosition.y), _panel.clipRange.z, _panel.clipRange.w);

            }
        }
    }

    public static AutoScrollLabel GetInstance()
    {
        return _instance;
    }

    public void ScrollFromStart()
    {
        transform.parent.localPosition = _panelOrigPosition;

        _panel.clipRange = new Vector4(_panel.clipRange.x, _origClipY, _panel.clipRange.z, _panel.clipRange.w);

        scrolling = true;
    }
}
