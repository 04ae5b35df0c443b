using UnityEngine;

/// <summary>
/// Shows one view root at a time and hides the others. views[0] is view 1 (main), views[1] view 2
/// (the game) and so on up to view 7. The main view is shown in Start, after the views' scripts
/// have started.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject[] views;
    public Camera uiCamera;

    private static UIManager _instance;
    private int _currentView;

    void Start()
    {
        _instance = this;
        ShowView(UI_VIEW_TYPE.VIEW_MAIN);
    }

    public static UIManager GetInstance()
    {
        return _instance;
    }

    public int CurrentView()
    {
        return _currentView;
    }

    public Camera GetUICamera()
    {
        return uiCamera;
    }

    public void ShowView(int view)
    {
        for (int i = 0; i < views.Length; i++)
        {
            views[i].SetActive(i + 1 == view);
        }
        _currentView = view;

        switch (view)
        {
        case UI_VIEW_TYPE.VIEW_MAIN:
            BackgroundPanel.GetInstance().ShowMainBg();
            HouseAdManager.GetInstance().CheckHouseAdWindowPop();
            break;
        case UI_VIEW_TYPE.VIEW_LEVEL:
            BackgroundPanel.GetInstance().ShowGameBg();
            MusicManager.GetInstance().PlayBGM(MusicManager.BGM_CLIP_BG, 100);
            GameView.GetInstance().GameStartFromStage(UserManager.GetInstance().Stage);
            break;
        case UI_VIEW_TYPE.VIEW_ABOUT:
            AutoScrollLabel.GetInstance().ScrollFromStart();
            break;
        case UI_VIEW_TYPE.VIEW_MAP:
            MapPanel.GetInstance().GoStage(UserManager.GetInstance().Stage);
            BackgroundPanel.GetInstance().ShowMapBg();
            // Go plays GameView.Stage + 1, so this makes it play the saved stage.
            GameView.GetInstance().Stage = UserManager.GetInstance().Stage - 1;
            break;
        }
    }
}
