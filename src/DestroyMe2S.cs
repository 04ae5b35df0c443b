using UnityEngine;

/// <summary>
/// Removes its object after 51 updates, so its lifetime depends on the frame rate rather than on a
/// fixed number of seconds.
/// </summary>
public class DestroyMe2S : MonoBehaviour {
    private int _frames;
    private const int LIFE_TIME_BY_FRAME_COUNT = 50;

    // Use this for initialization
    void Start()
    {
        _frames = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _frames++;
        if (_frames > LIFE_TIME_BY_FRAME_COUNT)
        {
            Destroy(gameObject);
        }
    }
}
