using UnityEngine;

public class FloatingText : MonoBehaviour {

    private int totalFrames;
    private int _frames;

    private const int TOTAL_LAST_FRAMES = 200;
    private const int TOTAL_DISAPPEAR_FRAMES = 80;
    private UILabel _label;

    /// <summary>
    /// Per-frame upward step; the DisplayTextAt overload with floatSpeed sets it.
    /// </summary>
    private float Y_STEP = 0.6f;

	// Use this for initialization
	void Start () {

        totalFrames = TOTAL_LAST_FRAMES;
        _frames = 0;

        _label = transform.Find("textLabel").GetComponent(typeof(UILabel)) as UILabel;
	}

    public void SetYStep(float f)
    {
        Y_STEP = f;
    }
	
	// Update is called once per frame
	void Update () {
        _frames++;

        // Destroy is deferred to the end of the frame, so this frame's movement still runs.
        if (_frames > TOTAL_LAST_FRAMES)
        {
            Destroy(this.gameObject);
        }

        this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + Y_STEP, this.transform.localPosition.z);

        // From frame 101, alpha drops by 10% per frame, so after 100 more frames it is about
        // 0.9^100 ≈ 0.00003 of its start.
        if (_frames > 100)
        {
            _label.alpha *= 0.9f;
        }
	}
}
