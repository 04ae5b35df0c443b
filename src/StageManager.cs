/*
 * Holds the tile grid of the current stage as a lazily created singleton, filled through
 * StageData.GetStageData, whose return value becomes WallBlockNum. The other members read or
 * overwrite single cells by integer code; each query returns false and each setter does nothing
 * for coordinates outside row × colum. GotoStage and GotoNextStage also push the new stage to
 * UserManager, which saves it, while ReInitStageData only reloads the grid. Writing a gold cell is
 * the one change that checks for victory and notifies GameEngine.
 */
using UnityEngine;

public class StageManager
{
    private static StageManager _instance;
    private int row;
    private int colum;
    private int _currentStage;
    /// <summary>
    /// Indexed [x, y] with x below row and y below colum. Code 0 is read by BackgroundBlockBlank, 2
    /// and 7 by the gold checks, 3 to 5 by the chain checks, 6 by BackgroundBlockBLANK_W, and 1 and
    /// 8 to 14 by the wall and ice checks.
    /// </summary>
    private int[,] _stageData;
    /// <summary>
    /// Whatever GetStageData returned for the last loaded stage; the cell setters never change it.
    /// </summary>
    private int wallNum;

    private StageManager()
    {
        _currentStage=1;
        // The grid takes GameEngine's row and colum once; every later stage load refills this same
        // array instead of resizing it.
        _stageData= new int[GameEngine.GetInstance().row, GameEngine.GetInstance().colum];
        wallNum = StageData.GetStageData(_currentStage, _stageData);
        // Assigned after the load; these copies only serve the bounds checks of the cell methods.
        row=GameEngine.GetInstance().row;
        colum=GameEngine.GetInstance().colum;
    }

    public static StageManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = new StageManager();
        }

        return _instance;
    }

    public void ReInitStageData(int s)
    {
        // Unlike GotoStage, this does not write UserManager.Stage, so the saved progress is left
        // as it was.
        _currentStage = s;
        wallNum = StageData.GetStageData(_currentStage, _stageData);
    }

    public void GotoStage(int stage)
    {
        _currentStage = stage;
        // UserManager's setter ignores values below 0 or above MapPanel.MAX_STAGE, while the grid
        // here still loads the requested stage.
        UserManager.GetInstance().Stage = _currentStage;
        wallNum = StageData.GetStageData(_currentStage, _stageData);
    }

    public void GotoNextStage()
    {
        // No upper bound here; past MapPanel.MAX_STAGE, UserManager keeps its old stage while
        // _currentStage keeps rising.
        _currentStage++;
        UserManager.GetInstance().Stage = _currentStage;
        wallNum = StageData.GetStageData(_currentStage, _stageData);
    }

    public int WallBlockNum
    {
        get
        {
            return wallNum;
        }
    }

    public int CurrentStage
    {
        get
        {
            return _currentStage;
        }
    }

    /// <summary>
    /// True for code 1 and for codes 8 to 14, so it covers every cell the Wall1, Wall2 and Ice1 to
    /// Ice5 checks match, plus code 1.
    /// </summary>
    public bool BackgroundBlockWall(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 1 || _stageData[x, y] == 8 || _stageData[x, y] == 9
            || _stageData[x, y] == 10 || _stageData[x, y] == 11 || _stageData[x, y] == 12
            || _stageData[x, y] == 13 || _stageData[x, y] == 14)
        {
            return true;
        }
        return false;
    }
    
    public bool BackgroundBlockWall1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 8)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Setters overwrite the cell whatever it held; out-of-range coordinates are ignored without
    /// any signal.
    /// </summary>
    public void SetBackgroundWall1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 8;
    }
       
    /// <summary>
    /// Ice1 to Ice5 match codes 10 to 14 in order, and each SetBackgroundIceN writes its matching
    /// code.
    /// </summary>
    public bool BackgroundBlockIce1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 10)
        {
            return true;
        }
        return false;
    }

    public void SetBackgroundIce1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 10;
    }

    public bool BackgroundBlockIce2(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 11)
        {
            return true;
        }
        return false;
    }

    public void SetBackgroundIce2(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 11;
    }

    public bool BackgroundBlockIce3(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 12)
        {
            return true;
        }
        return false;
    }

    public void SetBackgroundIce3(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 12;
    }

    public bool BackgroundBlockIce4(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 13)
        {
            return true;
        }
        return false;
    }

    public void SetBackgroundIce4(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 13;
    }

    public bool BackgroundBlockIce5(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 14)
        {
            return true;
        }
        return false;
    }

    public void SetBackgroundIce5(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 14;
    }
    
    public bool BackgroundBlockWall2(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if(_stageData[x,y] == 9)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches 2, the code SetBackgroundGold writes.
    /// </summary>
    public bool BackgroundBlockGold(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if(_stageData[x,y] == 2)
        {
            return true;
        }
        return false; 
    }

    /// <summary>
    /// Matches code 6.
    /// </summary>
    public bool BackgroundBlockBLANK_W(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 6)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches 7, the code SetBackgroundGoldH writes.
    /// </summary>
    public bool BackgroundBlockGold_H(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 7)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only this setter tests for victory; SetBackgroundGoldH writes 7, which CheckVictory counts
    /// as unfinished.
    /// </summary>
    public void SetBackgroundGold(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 2;

        if (CheckVictory())
        {
            GameEngine.GetInstance().GameVictoryPending();
        }

    }

    public void SetBackgroundGoldH(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 7;
    }

    /// <summary>
    /// Scans indices 0 to 7 on both axes. The first pass fails on any code 8 to 14, and the second
    /// fails on any code other than 1 or 2. Victory therefore means every scanned cell is 1 or 2: a
    /// single 10, 0 or 7 gives false, and a grid of only 1s and 2s gives true.
    /// </summary>
    private bool CheckVictory()
    {
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                if (_stageData[i, j] == 8 || _stageData[i, j] == 9
             || _stageData[i, j] == 10 || _stageData[i, j] == 11 || _stageData[i, j] == 12
             || _stageData[i, j] == 13 || _stageData[i, j] == 14)
                {
                    return false;
                }
            }
        }
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                if (_stageData[i, j] != 2 && _stageData[i, j] != 1
              && _stageData[i, j] != 8 && _stageData[i, j] != 9
            && _stageData[i, j] != 10 && _stageData[i, j] != 11 && _stageData[i, j] != 12
             && _stageData[i, j] != 13 && _stageData[i, j] != 14)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Chain1 writes 3 and Chain2 writes 4, read back by BackgroundBlockChain and
    /// BackgroundBlockDChain.
    /// </summary>
    public void SetBackgroundChain1(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 3;
    }

    public void SetBackgroundChain2(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 4;
    }

    /// <summary>
    /// Writes 0, the code BackgroundBlockBlank matches.
    /// </summary>
    public void SetBackgroundBlank(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return;
        }
        if (y < 0 || y >= colum)
        {
            return;
        }
        _stageData[x, y] = 0;
    }

    public bool BackgroundBlockBlank(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if(_stageData[x,y] == 0) 
        {
            return true;
        }
        return false;
    }

    public bool BackgroundBlockChain(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 3)
        {
            return true;
        }
        return false;
    }

    public bool BackgroundBlockDChain(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches code 5.
    /// </summary>
    public bool BackgroundBlockTChain(int x, int y)
    {
        if (x < 0 || x >= row)
        {
            return false;
        }
        if (y < 0 || y >= colum)
        {
            return false;
        }
        if (_stageData[x, y] == 5)
        {
            return true;
        }
        return false;
    }
}
