/*
 * Debug label that shows, each frame, the cube type GameEngine reports for the grid cell given
 * through SetCoordinates. Until that call it reads cell (0, 0).
 */
using UnityEngine;

public class CubeTestScript : MonoBehaviour {
    private int xCo;
    private int yCo;
    private UILabel _label;

    // Use this for initialization
    void Start () {
        _label = GetComponent(typeof(UILabel)) as UILabel;
    }
	
	// Update is called once per frame
	void Update () {
        _label.text = GameEngine.GetInstance().GetCubeType(xCo, yCo) + "";
    }

    public void SetCoordinates(int x, int y) {
        xCo = x;
        yCo = y;
    }
}
