/*
 * Keeps the player's name, high score, stage, corn count and three flags as a lazily created
 * singleton. It is loaded once from a 25-byte record through DataManager, and Flush rewrites the
 * record whole. Most setters validate or clamp their input, update the field and call Flush at
 * once. Corn changes and stage advances also call DataServerManager to upload. A wrongly sized
 * record is replaced by defaults that are saved immediately.
 */
using UnityEngine;
using System;

public class UserManager
{
    private static UserManager _instance;
    private const string RECORD_NAME = "UserRecord";
    /// <summary>
    /// Layout: bytes 0 to 9 hold the name, 10 to 13 the high score, 14 to 17 the stage and 18 to 21
    /// the corns. Bytes 22, 23 and 24 hold the three bool flags in field order. Integers use
    /// BitConverter's machine byte order.
    /// </summary>
    private const int RECORD_LEN = 25;
    private const int NAME_LEN = 10;

    public int CONTINUE_COST_CORNS = 500;
    public int CHUI_COST_CORNS = 300;
    public int HINT_COST_CORNS = 50;
    public int REFRESH_COST_CORNS = 300;
    public int TIMEPLUS_COST_CORNS = 120;
    
    private int _highScore;
    private string _name;
    private int _stage;
    private int _corns;
    private bool _plus2Min;
    private bool _plus5Min;
    private bool _notifiedForReview;
    private string _lastPlayDate;
    
    private UserManager()
    {
        Init();
    }

    public static UserManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UserManager();
        }

        return _instance;
    }

    private void InitDefault()
    {
        _highScore=0;
        _name="HIGH SCORE";
        _stage=1;
        _corns=2000;
        _plus2Min = false;
        _plus5Min = false;
        _notifiedForReview = false;
    }

    private void Init()
    {
        ParseRecord(DataManager.loadRecord(RECORD_NAME));
    }

    private void ParseRecord(byte[] data)
    {
        // Any length other than 25, including an empty record, resets to defaults and writes them
        // back, so the stored record is overwritten.
        if( (data.Length == 0) || (data.Length != RECORD_LEN))    // Create record
        {
            Debug.Log("User data parse record failed.");
            InitDefault();
            Flush();
            return;
        }

        Debug.Log("User data parse record succeed.");
        
        // Flush pads short names with zero bytes, which are trimmed off here.
        _name= System.Text.Encoding.Default.GetString( data, 0, NAME_LEN).TrimEnd('\0');    // name
        _highScore = BitConverter.ToInt32(data, NAME_LEN);  // highscore
        _stage = BitConverter.ToInt32(data, 14);  // stage
        // A stage above MapPanel.MAX_STAGE is capped in memory; the stored record keeps the larger
        // value until the next Flush.
        if (_stage > MapPanel.MAX_STAGE)
        {
            _stage = MapPanel.MAX_STAGE;
        }
        Debug.Log("User data parse record succeed.  _stage="+_stage);
        _corns = BitConverter.ToInt32(data, 18);  // corns
        _plus2Min = BitConverter.ToBoolean(data, 22);
        _plus5Min = BitConverter.ToBoolean(data, 23);
        _notifiedForReview = BitConverter.ToBoolean(data, 24);
    }

    public void Flush()
    {
        // A fresh zeroed buffer on every call, so unused name bytes are written as zeros.
        byte[] record = new byte[RECORD_LEN];
        
        // The name loses its last characters until its encoded bytes fit the 10-byte field, so
        // no character is cut in two.
        string name = _name;
        while (System.Text.Encoding.Default.GetByteCount(name) > NAME_LEN)
            name = name.Substring(0, name.Length - 1);
        byte[] nameBytes = System.Text.Encoding.Default.GetBytes( name);
        BufferTool.CopyMemory(record, 0, nameBytes, 0, nameBytes.Length);
        
        BufferTool.CopyMemory(record, NAME_LEN, BitConverter.GetBytes(_highScore), 0, 4);
        
        BufferTool.CopyMemory(record, 14, BitConverter.GetBytes(_stage), 0, 4);
        BufferTool.CopyMemory(record, 18, BitConverter.GetBytes(_corns), 0, 4);

        // BitConverter turns a bool into a single byte, written as 1 or 0.
        BufferTool.CopyMemory(record, 22, BitConverter.GetBytes(_plus2Min), 0, 1);
        BufferTool.CopyMemory(record, 23, BitConverter.GetBytes(_plus5Min), 0, 1);
        BufferTool.CopyMemory(record, 24, BitConverter.GetBytes(_notifiedForReview), 0, 1);

        DataManager.saveRecord( RECORD_NAME, record);
    }

    public void SetUserName(string name)
    {
        // This limit counts characters, not bytes: a 10-character name whose characters each
        // encode to 2 bytes stays whole in memory, but Flush saves only its first 5.
        if (name.Equals(string.Empty))
            _name="HIGH SCORE";
        else if (name.Length > NAME_LEN)
            _name = name.Substring(0, NAME_LEN);
        else
            _name=name;

        Flush();
    }

    public string GetUserName()
    {
        if (_name == null)
        {
            return "HIGH SCORE";
        }

        if (_name.Equals(string.Empty))
            return "HIGH SCORE";

        if (_name.Length <= 0)
            return "HIGH SCORE";

        return _name;
    }

    public void SetNewHighScore(int newHighScore)
    {
        _highScore=newHighScore;
        Flush();
    }

    public int GetHighScore()
    {
        return _highScore;
    }

    public int Stage
    {
        get
        {
            return _stage;
        }
        set
        {
            if (value < 0)
                return;

            if (value > MapPanel.MAX_STAGE)
            {
                return;
            }

            // Only a stage above the stored one posts to the leaderboard and uploads; lower values
            // are still stored and saved.
            if (value > _stage)
            {
                FacebookLeaderboardPannel.GetInstance().PostMyScoreToFacebook(value);
                DataServerManager.GetInstance().UploadUserData();
            }
            
           _stage=value;
           Flush();
        }
    }

    public void AddCorns(int v)
    {
        _corns+=v;
        // Capped at 999999; UseCorns floors at 0 and the Corns setter applies both bounds.
        if(_corns>999999 )
            _corns = 999999;
        Flush();
        DataServerManager.GetInstance().UploadUserData();
    }

    public void UseCorns(int v)
    {
        _corns -= v;
        if (_corns < 0)
            _corns = 0;
        Flush();
        DataServerManager.GetInstance().UploadUserData();
    }

    public int Corns
    {
        get
        {
            return _corns;
        }
        set
        {
            _corns = value;

            if (_corns < 0)
                _corns = 0;
            if (_corns > 999999)
                _corns = 999999;

            Flush();
            DataServerManager.GetInstance().UploadUserData();
        }
    }

    public bool Plus2Min
    {
        get
        {
            return _plus2Min;
        }
        set
        {
            _plus2Min = value;
            Flush();
        }
    }

    public bool Plus5Min
    {
        get
        {
            return _plus5Min;
        }
        set
        {
            _plus5Min = value;
            Flush();
        }
    }

    public bool NotifiedForReview
    {
        get
        {
            return _notifiedForReview;
        }
        set
        {
            // No Flush here, so this value reaches storage only when another member next calls
            // Flush.
            _notifiedForReview = value;
        }
    }

}
