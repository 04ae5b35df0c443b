using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// The host's part, which Unity's player, the touch screen and the display would play: starts the
/// scene, runs frames of 1/60 second, and carries out the typed commands (tap NAME, touch ROW COL,
/// swipe ROW COL DIRECTION, key escape, wait SECONDS, show, quit). The program runs it in real
/// time; tests step its frames without waiting.
/// </summary>
public class GameHost
{
    public const float FRAME_TIME = 1f / 60f;

    private readonly TextWriter _output;
    private readonly Action<int> _runFrames;

    /// <summary>
    /// Starts the game on a fresh engine: builds the scene and runs its first frame.
    /// runFrames runs that many frames, in real time or at once.
    /// </summary>
    public GameHost(TextWriter output, Action<int> runFrames)
    {
        _output = output;
        _runFrames = runFrames;
        Engine.Reset();
        GameScene.Build();
        Frame();
    }

    public static void Frame()
    {
        Engine.Step(FRAME_TIME);
    }

    /// <summary>
    /// Carries out one command; false once the program should end. A finger's command takes a
    /// frame, as no player taps twice within one.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return !Application.isQuitting;
        }
        switch (words[0])
        {
        case "tap":
            Tap(string.Join(" ", words.Skip(1)));
            _runFrames(1);
            break;
        case "touch":
            Touch(int.Parse(words[1]), int.Parse(words[2]), Vector2.zero);
            _runFrames(1);
            break;
        case "swipe":
            Touch(int.Parse(words[1]), int.Parse(words[2]), Direction(words[3]));
            _runFrames(1);
            break;
        case "key":
            if (words[1] == "escape")
            {
                Input.PressKey(KeyCode.Escape);
                _runFrames(2);
            }
            break;
        case "wait":
            _runFrames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME_TIME));
            break;
        case "show":
            Show();
            break;
        case "quit":
            return false;
        default:
            _output.WriteLine("unknown command: " + words[0]);
            break;
        }
        return !Application.isQuitting;
    }

    static Vector2 Direction(string word)
    {
        switch (word)
        {
        case "up": return new Vector2(0, 40);
        case "down": return new Vector2(0, -40);
        case "left": return new Vector2(-40, 0);
        case "right": return new Vector2(40, 0);
        }
        throw new ArgumentException("no direction " + word);
    }

    /// <summary>NGUI's press, release and click on the visible object of that name shown last.</summary>
    void Tap(string name)
    {
        GameObject target = Engine.Objects.LastOrDefault(go => go.name == name && Visible(go));
        if (target == null)
        {
            _output.WriteLine("no object " + name);
            return;
        }
        Press(target, Vector2.zero);
        target.SendMessage("OnClick");
    }

    /// <summary>A finger on a board cell's jewel, else on the cell, moved by drag before it lifts.</summary>
    void Touch(int row, int col, Vector2 drag)
    {
        GameObject target = Jewels().Where(c => c.GetCOX() == row && c.GetCOY() == col).Select(c => c.gameObject).LastOrDefault();
        if (target == null)
        {
            target = Engine.Objects.LastOrDefault(go => go.activeInHierarchy && go.GetComponent<GameCubeBackground>() != null
                && Cell(go.transform.localPosition.y) == row && Cell(go.transform.localPosition.x) == col);
        }
        if (target == null)
        {
            _output.WriteLine("no cell " + row + " " + col);
            return;
        }
        Press(target, drag);
        target.SendMessage("OnClick");
    }

    static void Press(GameObject target, Vector2 drag)
    {
        Vector2 start = new Vector2(320, 480);
        Input.SetTouch(start, TouchPhase.Began);
        target.SendMessage("OnPress", true);
        Input.SetTouch(start + drag, TouchPhase.Ended);
        target.SendMessage("OnPress", false);
        Input.SetTouch(null);
    }

    static int Cell(float position)
    {
        return (int)(position / GameScene.TILE_SIZE);
    }

    static IEnumerable<GameCube> Jewels()
    {
        return Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<GameCube>()).Where(c => c != null);
    }

    /// <summary>Active, not shrunk away and not moved off the screen, as the views hide panels.</summary>
    static bool Visible(GameObject go)
    {
        Vector3 scale = go.transform.lossyScale;
        return go.activeInHierarchy && Math.Abs(scale.x) >= 0.01f && Math.Abs(scale.y) >= 0.01f
            && Math.Abs(go.transform.position.x) < Screen.width && Math.Abs(go.transform.position.y) < Screen.height;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The screen: the view, the visible labels, sprites and pictures, and the board.</summary>
    void Show()
    {
        _output.WriteLine("view " + UIManager.GetInstance().CurrentView());
        GameObject engine = GameEngine.GetInstance().gameObject;
        foreach (GameObject go in Engine.Objects.ToList())
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            if (!Visible(go) || go.transform.root.gameObject == engine || widget != null && widget.alpha == 0)
            {
                continue;
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                _output.WriteLine("label " + PathOf(go.transform) + ": " + label.text.Replace("\n", "\\n"));
            }
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
            {
                _output.WriteLine("sprite " + PathOf(go.transform) + ": " + sprite.spriteName);
            }
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture != null)
            {
                _output.WriteLine("texture " + PathOf(go.transform) + ": " + texture.mainTexture.width + "x" + texture.mainTexture.height);
            }
        }
        List<GameCube> jewels = Jewels().ToList();
        if (UIManager.GetInstance().CurrentView() != UI_VIEW_TYPE.VIEW_LEVEL || jewels.Count == 0)
        {
            return;
        }
        StageManager stage = StageManager.GetInstance();
        for (int row = GameScene.BOARD_SIZE - 1; row >= 0; row--)
        {
            List<string> cells = new List<string>();
            for (int col = 0; col < GameScene.BOARD_SIZE; col++)
            {
                GameCube jewel = jewels.LastOrDefault(c => c.GetCOX() == row && c.GetCOY() == col && !c.IsMoving());
                string piece = jewel == null ? "." : jewel.GetCubeType().ToString();
                cells.Add(piece + ":" + CellCode(stage, row, col));
            }
            _output.WriteLine(string.Join(" ", cells));
        }
    }

    /// <summary>StageManager's code for a cell, read through its own queries.</summary>
    public static int CellCode(StageManager s, int x, int y)
    {
        if (s.BackgroundBlockBlank(x, y)) return 0;
        if (s.BackgroundBlockGold(x, y)) return 2;
        if (s.BackgroundBlockChain(x, y)) return 3;
        if (s.BackgroundBlockDChain(x, y)) return 4;
        if (s.BackgroundBlockTChain(x, y)) return 5;
        if (s.BackgroundBlockBLANK_W(x, y)) return 6;
        if (s.BackgroundBlockGold_H(x, y)) return 7;
        if (s.BackgroundBlockWall1(x, y)) return 8;
        if (s.BackgroundBlockWall2(x, y)) return 9;
        if (s.BackgroundBlockIce1(x, y)) return 10;
        if (s.BackgroundBlockIce2(x, y)) return 11;
        if (s.BackgroundBlockIce3(x, y)) return 12;
        if (s.BackgroundBlockIce4(x, y)) return 13;
        if (s.BackgroundBlockIce5(x, y)) return 14;
        return 1;
    }
}
