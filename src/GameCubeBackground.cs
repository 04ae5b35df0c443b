/*
 * Handles presses on board background tiles in Chui mode. The cell comes from the tile's local
 * position divided by the tile size, with y giving _xCo and x giving _yCo. As for cubes, a first
 * press selects the tile and moves the marker, and a second press on the same tile spends the cost
 * and asks GameEngine to destroy that wall.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour {
    private int _xCo, _yCo;
    
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnPress(bool press) {
        // Integer casts truncate: at (160, 240) with 80 × 80 tiles this gives _xCo 3 and _yCo 2.
        _xCo = (int)(transform.localPosition.y / GameEngine.GetInstance().tileHeight);
        _yCo = (int)(transform.localPosition.x / GameEngine.GetInstance().tileWidth);
        // Only a cell that is no cell (code 1) ignores the press; walls, ice and cells left
        // without a jewel react, and DestroyWallByChui turns a blank one gold.
        if (StageManager.GetInstance().BackgroundBlockWall(_xCo, _yCo) 
            && !StageManager.GetInstance().BackgroundBlockWall1(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockWall2(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockIce1(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockIce2(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockIce3(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockIce4(_xCo, _yCo)
            && !StageManager.GetInstance().BackgroundBlockIce5(_xCo, _yCo)) {
            return;
        }
        if (GameEngine.GetInstance().ChuiMode)
        {
            // Unlike GameCube, which acts on release, this acts on the press down.
            if (press == true)
            {
                if (GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo)
                {
                    DestroyByChui();
                    GameEngine.GetInstance().ChuiMode = false;
                }
                else
                {
                    // Shifting by half a tile places the marker at the tile's center.
                    ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x + GameEngine.GetInstance().tileWidth / 2, transform.localPosition.y + GameEngine.GetInstance().tileHeight / 2, -2);
                    GameEngine.GetInstance().ChuiX = _xCo;
                    GameEngine.GetInstance().ChuiY = _yCo;
                }
            }
            return;
        }
    }
    
    private void DestroyByChui()
    {
        UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
        Umeng.GA.Use("pChui", 1, 300);
        MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_DESTROY, 100, 1);
        GameEngine.GetInstance().DestroyWallByChui(_xCo, _yCo);
        
    }
}
