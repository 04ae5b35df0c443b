/*
 * Shows game time as a fill bar of elapsed time and a 'minutes : seconds' countdown of whole
 * seconds left. UpdateTime also plays a warning sound on each new even second from 30 down to 2;
 * UpdateTimeEx draws the same display silently and marks the fill sprite changed.
 */
using UnityEngine;

public class GameClock : MonoBehaviour {
    private static GameClock _instance;

    private UIFilledSprite _fillSprite ;

    private UILabel _timeLabel;

    private int _lastSecond;
    
    
    // Use this for initialization
	void Start () {
        _instance = this;
        _fillSprite = transform.Find("FilledSprite (ClockMask)").GetComponent(typeof(UIFilledSprite)) as UIFilledSprite;
        _fillSprite.fillAmount = 0;

        _timeLabel = transform.Find("Time-Label").GetComponent(typeof(UILabel)) as UILabel;

        _timeLabel.text = "0";

        _lastSecond = 60;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static GameClock GetInstance()
    {
        return _instance;
    }

    public void UpdateTime(double mSecs, int totalTime)
    {
        _fillSprite.fillAmount = (float)(mSecs / (totalTime * 1000));
        _timeLabel.text = (totalTime - (int)(System.Math.Floor( mSecs/1000))).ToString();


        // Example: mSecs 75500 with totalTime 120 floors to 75 elapsed seconds, leaving 45, shown
        // as '0 : 45' with a fill of about 0.63.
        int sec = totalTime - (int)(System.Math.Floor(mSecs / 1000));

        
        _timeLabel.text = (sec / 60).ToString() + " : " + (sec % 60).ToString("00");

        // _lastSecond starts at 60, so the first second at or below 30 always counts as new; each
        // second sounds once however many frames call this.
        if (sec <= 30 && sec != _lastSecond) {
            _lastSecond = sec;
            if (sec % 2 == 0 && sec != 0)
            {
                MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_WARNING, 100, 2);
            }
        }

    }

    public void UpdateTimeEx(double mSecs, int totalTime)
    {
        _fillSprite.fillAmount = (float)(mSecs / (totalTime * 1000));
        _timeLabel.text = (totalTime - (int)(System.Math.Floor(mSecs / 1000))).ToString();


        int sec = totalTime - (int)(System.Math.Floor(mSecs / 1000));


        _timeLabel.text = (sec / 60).ToString() + " : " + (sec % 60).ToString("00");

        _fillSprite.MarkAsChanged();

    }
}
