/*
 * Animates an object that first drifts upward for a short random wait. It then eases toward a
 * fixed local target while spinning. On frame 100 it credits its ScoreBulet score to UserManager,
 * plays a sound and destroys itself.
 */
using UnityEngine;

public class CubeBuletScript : MonoBehaviour {
    private int _frames;
    private float _targetX, _targetY;
    private Vector3 _targetPos;

    int WAIT_FRAMES = 30;
    private const int FLY_FRAMES = 100;
    private float _speedFacter;

    private int _aiIndex;

    // Use this for initialization
    void Start()
    {
        _frames = 0;

        _targetY = 431.0f;    // FOR FHD
        _targetX = -275.0f;
        // Unity's integer Random.Range excludes its max, giving 10 to 19 frames, each rising 2
        // units before the flight starts.
        WAIT_FRAMES = Random.Range(10, 20);

        _targetPos = new Vector3(_targetX, _targetY, transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        _frames++;

        if (_frames < WAIT_FRAMES)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2.0f, transform.localPosition.z);
        }
        else if (_frames < FLY_FRAMES)
        {
            // The factor starts at 0 and grows 0.01 per flight frame. Flight lasts 100 −
            // WAIT_FRAMES frames, so the factor peaks at 0.90 or less. Each step therefore covers
            // less than the remaining distance and never overshoots.
            _speedFacter = _speedFacter + 0.01f;

            float speedx = (_targetPos.x - transform.localPosition.x) * _speedFacter;
            float speedy = (_targetPos.y - transform.localPosition.y) * _speedFacter;

            transform.localPosition = new Vector3(transform.localPosition.x + speedx, transform.localPosition.y + speedy, transform.localPosition.z);

            if (_frames > WAIT_FRAMES + 10)
            {
                this.transform.Rotate(new Vector3(0, 1, 0), 26);
            }
        }
        else
        {
            ScoreBulet sb = this.GetComponent(typeof(ScoreBulet)) as ScoreBulet;
            UserManager.GetInstance().AddCorns(sb.GetScore());

            MusicManager.GetInstance().PlaySE( MusicManager.SE_CLIP_CORNS, 100, 2);

            Destroy(gameObject);
        }

    }
}
