/*
 * Builds the whole object tree from four helpers. Make creates a named object with an optional
 * parent and the listed components. Sprite and Label add the NGUI widget and set its sprite name
 * or text. Button is a Sprite whose sprite name is its own object name, with UIImageButton and its
 * script. Build wires the singletons, windows and views in sequence, and each view method returns
 * its root so Build can hand them to UIManager as an array. Templates that are later instanced are
 * passed through Prefab to Engine.MakeAsset, and callers keep using the object that call returns.
 */
using UnityEngine;
using System;

/// <summary>
/// Builds in code, once, what the game's scene and prefabs would hold: the managers, the UI root
/// with its camera, GameEngine with its board panels and prefabs, the seven views, the windows and
/// the Facebook friend icon. Objects are created in an order in which each singleton starts before
/// the scripts that use it; UIManager comes last, so every view has started when it shows the main
/// view. Objects a player taps are named after their script. Art and sound are blank placeholders:
/// a named AudioClip, a sprite name.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Used for both engine.row and engine.colum, so the board is square; GameHost.Show also walks
    /// rows and columns from 0 to BOARD_SIZE - 1.
    /// </summary>
    public const int BOARD_SIZE = 8;
    /// <summary>
    /// Serves as both tile width and tile height. GameHost.Cell divides a cell's local position by
    /// it, so a background at local x 240 maps to column 3 (240 / 80).
    /// </summary>
    public const float TILE_SIZE = 80f;

    /// <summary>
    /// Each call creates a complete new tree of objects; GameHost calls it once, right after
    /// Engine.Reset and before the first frame.
    /// </summary>
    public static void Build()
    {
        // GameEngine: the board lives under Anchor, cells in BackgroundPanel, jewels in GamePanel.
        GameObject engineObj = Make("GameEngine", null);
        GameObject anchor = Make("Anchor", engineObj.transform);
        Make("GamePanel", anchor.transform, typeof(UIPanel));
        Make("BackgroundPanel", anchor.transform, typeof(UIPanel));
        GameEngine engine = engineObj.AddComponent<GameEngine>();
        engine.row = BOARD_SIZE;
        engine.colum = BOARD_SIZE;
        engine.tileWidth = TILE_SIZE;
        engine.tileHeight = TILE_SIZE;
        engine._cubeTypeCount = 7;
        engine._cubeMoveSpeed = 600f;
        engine.timeMode = true;
        engine.cubePrefab = JewelPrefab();
        // GameHost.Touch falls back to objects carrying GameCubeBackground when no jewel sits on
        // the cell, finding them by their local position divided by TILE_SIZE.
        engine.cubeBackgroundPrefab = Prefab(Sprite("CubeBackground", null, "cubeBackground", typeof(GameCubeBackground)));
        engine.cubeBuletFire = Prefab(Make("ScoreBulet", null, typeof(ScoreBulet), typeof(CubeBuletScript)));
        // The label is parented to the object Prefab returned, not to the one Make built, so it
        // becomes part of the bullet template.
        Label("ScoreLabel", engine.cubeBuletFire.transform, "");
        // Each effect template is a sprite whose sprite name equals the effect name, carrying
        // DestroyMe2S.
        engine.DestroyWallEffectPrefab = EffectPrefab("DestroyWallEffect");
        engine.DestroyIceEffectPrefab = EffectPrefab("DestroyIceEffect");

        // The UI root and its camera.
        GameObject uiRoot = Make("UI Root", null, typeof(UIRoot), typeof(MyUIRoot));
        // The camera is a child of UI Root and is handed to UIManager at the end of Build.
        Camera uiCamera = Make("Camera", uiRoot.transform, typeof(Camera)).GetComponent<Camera>();

        // Managers.
        MusicManager music = Make("MusicManager", null).AddComponent<MusicManager>();
        // GetFields with no arguments returns public fields, static or instance.
        foreach (System.Reflection.FieldInfo f in typeof(MusicManager).GetFields())
        {
            // The match is on the exact type, so arrays of clips or fields of other types are left
            // unset.
            if (f.FieldType == typeof(AudioClip))
            {
                // Each clip is named after its field, which makes the clip identifiable by name.
                f.SetValue(music, new AudioClip(f.Name));
            }
        }
        // Each manager is a root object with no parent, created before the windows and views that
        // use them.
        Make("AdBannerManager", null, typeof(AdBannerManager));
        Make("RewardAdManager", null, typeof(RewardAdManager));
        Make("HouseAdManager", null, typeof(HouseAdManager));
        // Kept in a local because later steps set its fields: the share button in MainView, the
        // friend icon holders in MapView and the invite reward button in FacebookWindow.
        FacebookLeaderboardPannel facebook = Make("FacebookLeaderboardPannel", null).AddComponent<FacebookLeaderboardPannel>();
        facebook.facebookFriendIconPrefab = FriendIconPrefab();
        Make("UserProfileImageManager", null, typeof(UserProfileImageManager));
        Make("UserRewardManager", null, typeof(UserRewardManager));
        Make("FireBaseManager", null, typeof(FireBaseManager));
        Make("MyTapjoyEventScript", null, typeof(MyTapjoyEventScript));
        Make("MyGoogleIABEventListener", null, typeof(MyGoogleIABEventListener));
        Make("GoogleIABInit", null, typeof(GoogleIABInit));

        // The three window fields are templates built through Prefab, while _facebookWindow is a
        // live child of this object.
        MessageWindow messageWindow = Make("MessageWindow", uiRoot.transform).AddComponent<MessageWindow>();
        messageWindow.messageWindowPrefab = MessageWindowPrefab();
        messageWindow.goldCornsPurchaseWindowPrefab = PurchaseWindowPrefab();
        messageWindow.houseAdWindowPrefab = HouseAdWindowPrefab();
        messageWindow._facebookWindow = FacebookWindow(messageWindow.transform, facebook);
        PauseWindow pauseWindow = Make("PauseWindow", uiRoot.transform).AddComponent<PauseWindow>();
        // Same pattern as the bullet template: the panel is made a template first, and both
        // buttons are then added under the returned object.
        pauseWindow.pauseWindowPrefab = Prefab(Make("PauseWindowPanel", null));
        Button("PauseRestartButton", pauseWindow.pauseWindowPrefab.transform, typeof(PauseRestartButton));
        Button("PauseBackButton", pauseWindow.pauseWindowPrefab.transform, typeof(PauseBackButton));
        Make("GameWindow", null, typeof(GameWindow));

        // Sprite picks UISlicedSprite as the widget instead of a plain UISprite because it is
        // assignable to UISprite, and gives it the sprite name bg1.
        BackgroundPanel background = Sprite("BackgroundPanel", uiRoot.transform, "bg1", typeof(UISlicedSprite)).AddComponent<BackgroundPanel>();
        background._borderSprite = Sprite("Border", background.transform, "border").GetComponent<UISprite>();

        // The views, then UIManager, which shows the main view once they have all started.
        GameObject[] views = new GameObject[] {
            MainView(uiRoot.transform, facebook),
            GameView(uiRoot.transform),
            AboutView(uiRoot.transform),
            ChartView(uiRoot.transform),
            ShopView(uiRoot.transform),
            MapView(uiRoot.transform, facebook),
            ChapterView(uiRoot.transform)
        };
        // The views and camera are assigned right after AddComponent.
        UIManager ui = Make("UIManager", null).AddComponent<UIManager>();
        ui.views = views;
        ui.uiCamera = uiCamera;
    }

    static GameObject MainView(Transform parent, FacebookLeaderboardPannel facebook)
    {
        GameObject view = Make("MainView", parent);
        Transform t = view.transform;
        Button("PlayGameButton", t, typeof(PlayGameButton));
        Button("ContinuePlayButton", t, typeof(ContinuePlayButton));
        Button("AboutButton", t, typeof(AboutButton));
        Button("TheChartButton", t, typeof(TheChartButton));
        // Only the music button sets _forMusic; the sound button below keeps the field's default.
        Sprite("MusicButton", t, "iconM", typeof(MuteButtonClick)).GetComponent<MuteButtonClick>()._forMusic = true;
        Sprite("SoundButton", t, "iconV", typeof(MuteButtonClick));
        // GameView also has an object named CornsLabel; GameHost.Tap takes the last visible one,
        // and Show tells them apart by their full paths.
        Label("CornsLabel", t, "", typeof(CornsLabel));
        Label("HighScoreLabel", t, "", typeof(HighScoreLabel));
        Label("HighScoreValueLabel", t, "", typeof(HighScoreValueLabel));
        Button("FacebookButtonScript", t, typeof(FacebookButtonScript));
        // Several buttons have a child named Label; GameHost.Show prints it by path, for example
        // UI Root/MainView/FacebookConnectButton/Label.
        FacebookConnectButton connect = Button("FacebookConnectButton", t, typeof(FacebookConnectButton)).GetComponent<FacebookConnectButton>();
        connect.buttonLabel = Label("Label", connect.transform, "Connect").GetComponent<UILabel>();
        connect.rewardLabel = Label("RewardLabel", connect.transform, "+2000").GetComponent<UILabel>();
        connect.rewardSprite = Sprite("RewardSprite", connect.transform, "coin").GetComponent<UISprite>();
        InviteFreeCoinsButton invite = Button("InviteFreeCoinsButton", t, typeof(InviteFreeCoinsButton)).GetComponent<InviteFreeCoinsButton>();
        invite.buttonLabel = Label("Label", invite.transform, "Invite").GetComponent<UILabel>();
        GameObject share = Button("ShareRewardButton", t, typeof(ShareRewardButton));
        // The share sprite is the button's own UISprite, which Button created with the sprite name
        // ShareRewardButton.
        facebook.shareButtonSprite = share.GetComponent<UISprite>();
        facebook.shareButtonLabel = Label("Label", share.transform, "Share").GetComponent<UILabel>();
        Button("VideoADSButtonClickScript", t, typeof(VideoADSButtonClickScript));
        Button("MyTapjoyOfferwallButton", t, typeof(MyTapjoyOfferwallButton));
        Button("CrossPromotionDownloadButtonScript", t, typeof(CrossPromotionDownloadButtonScript));
        Button("HouseAdListDefaultSpriteItem", t, typeof(HouseAdListDefaultSpriteItem));
        return view;
    }

    static GameObject GameView(Transform parent)
    {
        GameObject view = Make("GameView", parent);
        Transform t = view.transform;
        GameObject gameOver = Make("GameOver-Panel", t, typeof(UIPanel));
        Button("GameOverReplayButton", gameOver.transform, typeof(GameOverReplayButton));
        Button("GameOverBackButton", gameOver.transform, typeof(GameOverBackButton));
        GameObject pause = Make("Pause-Panel", t, typeof(UIPanel));
        // The pause panel starts at local x -768, while GameOver-Panel and NextStage-Panel stay at
        // the origin.
        pause.transform.localPosition = new Vector3(-768, 0, 0);
        Button("PausePanelClick", pause.transform, typeof(PausePanelClick));
        Button("PauseContinueButton", pause.transform, typeof(PauseContinueButton));
        Button("PauseNewGameButton", pause.transform, typeof(PauseNewGameButton));
        // Named PauseBackButton1 after its script, so Tap can tell it from the PauseBackButton in
        // the pause window.
        Button("PauseBackButton1", pause.transform, typeof(PauseBackButton1));
        VideoAdsStageBonusButton bonus = Button("VideoAdsStageBonusButton", pause.transform, typeof(VideoAdsStageBonusButton)).GetComponent<VideoAdsStageBonusButton>();
        // The bonus button's three fields point at its own sprite and at the two children made
        // here.
        bonus.buttonSprite = bonus.GetComponent<UISprite>();
        bonus.adsIconSprite = Sprite("AdsIcon", bonus.transform, "adsIcon").GetComponent<UISprite>();
        bonus.buttonLabelSprite = Label("Label", bonus.transform, "+60s").GetComponent<UILabel>();
        // NextStageClick sits on the panel object itself; the three number sprites all start with
        // sprite name 1.
        GameObject nextStage = Make("NextStage-Panel", t, typeof(UIPanel), typeof(NextStageClick));
        Sprite("Number1", nextStage.transform, "1");
        Sprite("Number2", nextStage.transform, "1");
        Sprite("Number3", nextStage.transform, "1");
        GameObject complete = Make("CompleteLevel-Panel", t, typeof(UIPanel));
        Label("Label", complete.transform, "Stage Complete!");
        Make("Timeup-Panel", t, typeof(UIPanel)).transform.localPosition = new Vector3(-768, 0, 0);
        GameObject newScore = Make("NewScore-Panel", t, typeof(UIPanel));
        newScore.transform.localPosition = new Vector3(-768, 0, 0);
        Make("Input", newScore.transform, typeof(UIInput));
        Button("NewHighScoreOKButton", newScore.transform, typeof(NewHighScoreOKButton));
        // Added after the panels exist so their UIPanel components can be assigned; only three of
        // the six panels are wired into fields here.
        GameView gameView = view.AddComponent<GameView>();
        gameView._gameoverPanel = gameOver.GetComponent<UIPanel>();
        gameView._nextStagePanel = nextStage.GetComponent<UIPanel>();
        gameView._completeLevelPanel = complete.GetComponent<UIPanel>();

        GameObject clock = Make("GameClock", t, typeof(GameClock));
        Sprite("FilledSprite (ClockMask)", clock.transform, "clockMask", typeof(UIFilledSprite));
        Label("Time-Label", clock.transform, "0");
        Label("GameViewStageLabel", t, "", typeof(GameViewStageLabel));
        Label("CornsLabel", t, "", typeof(CornsLabel));
        Button("PauseButton", t, typeof(PauseButton));
        Button("SystemButton", t, typeof(SystemButton));
        Button("HintButton", t, typeof(HintButton));
        Button("RefreshButton", t, typeof(RefreshButton));
        Button("TimePlusButton", t, typeof(TimePlusButton));
        // Built with Make rather than Button, so the button object has no sprite of its own; its
        // sprite is the sliced Background child.
        GameObject chui = Make("ChuiButton", t, typeof(UIImageButton), typeof(ChuiButton));
        Sprite("Background", chui.transform, "chui", typeof(UISlicedSprite));
        // ChuiScript starts at local y 2000 and z -2.
        Sprite("ChuiScript", t, "chuiIcon", typeof(ChuiScript)).transform.localPosition = new Vector3(0, 2000, -2);
        Sprite("GameHint", t, "hintArrow", typeof(GameHint));
        return view;
    }

    static GameObject AboutView(Transform parent)
    {
        GameObject view = Make("AboutView", parent);
        UIPanel panel = Make("AboutPanel", view.transform).AddComponent<UIPanel>();
        // In NGUI the clip range is centre x, centre y, width and height, so the panel clips to a
        // 600 by 700 area centred on itself.
        panel.clipRange = new Vector4(0, 0, 600, 700);
        Label("AutoScrollLabel", panel.transform, "Credits", typeof(AutoScrollLabel));
        Button("AboutBackButton", view.transform, typeof(AboutBackButton));
        return view;
    }

    static GameObject ChartView(Transform parent)
    {
        GameObject view = Make("ChartView", parent);
        // The back buttons reuse the AboutBackButton script but keep their own names, so their
        // sprite names are ChartBackButton and ShopBackButton.
        Button("ChartBackButton", view.transform, typeof(AboutBackButton));
        return view;
    }

    static GameObject ShopView(Transform parent)
    {
        GameObject view = Make("ShopView", parent);
        PurchaseButtons(view.transform);
        Button("ObtainCornsButton", view.transform, typeof(ObtainCornsButton));
        Button("ShopBackButton", view.transform, typeof(AboutBackButton));
        return view;
    }

    static GameObject MapView(Transform parent, FacebookLeaderboardPannel facebook)
    {
        GameObject view = Make("MapView", parent);
        MapPanel map = Make("MapPanel", view.transform).AddComponent<MapPanel>();
        map.mapObj1 = Make("Map1", map.transform, typeof(UIPanel));
        map.mapObj2 = Make("Map2", map.transform, typeof(UIPanel));
        // Map1 holds Chapter1 to Chapter8 and Map2 holds Chapter9 to Chapter16.
        map.stageObjs1 = Chapters(map.mapObj1.transform, 1);
        map.stageObjs2 = Chapters(map.mapObj2.transform, 9);
        map.playerSprite = Sprite("Player", map.mapObj1.transform, "player").GetComponent<UISprite>();
        facebook.facebookFriendsPlayerIconObj = Make("FriendIcons1", map.mapObj1.transform);
        facebook.facebookFriendsPlayerIconObj2 = Make("FriendIcons2", map.mapObj2.transform);
        map.nextButtonObj = Button("MapNextButton", map.transform, typeof(MapNextButton));
        map.prevButtonObj = Button("MapPrevButton", map.transform, typeof(MapPrevButton));
        Button("ContinueGoButton", view.transform, typeof(ContinueGoButton));
        Button("ContinueBackButton", view.transform, typeof(ContinueBackButton));
        return view;
    }

    /// <summary>Eight chapter objects, each with its stage dots d1-d8 and its flag.</summary>
    static GameObject[] Chapters(Transform map, int firstChapter)
    {
        // Always exactly eight chapters, each with eight dots.
        GameObject[] chapters = new GameObject[8];
        for (int i = 0; i < chapters.Length; i++)
        {
            chapters[i] = Make("Chapter" + (firstChapter + i), map);
            // Chapters are stacked 160 apart, so the third chapter (i = 2) sits at y 320.
            chapters[i].transform.localPosition = new Vector3(0, i * 160, 0);
            for (int j = 1; j <= 8; j++)
            {
                // Dot x runs from -210 for d1 (60 - 270) to 210 for d8 (480 - 270) in steps of 60;
                // odd dots sit at y 40 and even ones at y 0.
                Sprite("d" + j, chapters[i].transform, "stageDot").transform.localPosition = new Vector3(j * 60 - 270, (j % 2) * 40, 0);
            }
            Sprite("Sprite (mapFlag)", chapters[i].transform, "mapFlag");
        }
        return chapters;
    }

    static GameObject ChapterView(Transform parent)
    {
        GameObject view = Make("ChapterView", parent);
        Sprite("ChapterIcon", view.transform, "city1", typeof(ChapterIcon));
        Label("ChapterLabel", view.transform, "", typeof(ChapterLabel));
        Button("ChapterOKButton", view.transform, typeof(ChapterOKButton));
        Label("CongratulationsLabel", view.transform, "Congratulations!", typeof(CongratulationsLabel));
        return view;
    }

    static void PurchaseButtons(Transform parent)
    {
        // Each button is named after its type through button.Name. The same set is built in
        // ShopView and in the purchase window, so every name appears twice and Tap resolves it to
        // the last visible one.
        Type[] buttons = {
            typeof(Purchase2000Corns), typeof(Purchase5000Corns), typeof(Purchase12000Corns),
            typeof(Purchase21000Corns), typeof(Purchase32000Corns), typeof(Purchase45000Corns),
            typeof(Purchase99999Corns), typeof(Purchase2Minutes), typeof(Purchase5Minutes)
        };
        foreach (Type button in buttons)
        {
            Button(button.Name, parent, button);
        }
    }

    static GameObject MessageWindowPrefab()
    {
        // MessageWindowBlankClick is on the panel root itself; the OK and NO buttons are built
        // with Make, so their captions are child labels.
        GameObject window = Make("MessageWindowPanel", null, typeof(MessageWindowBlankClick));
        Label("Label", window.transform, "");
        Label("Message-Label", window.transform, "");
        GameObject ok = Make("OKButton", window.transform, typeof(UIImageButton), typeof(MessageOKButton));
        Label("Label", ok.transform, "OK");
        GameObject no = Make("NOButton", window.transform, typeof(UIImageButton), typeof(MessageNOButton));
        Label("Label", no.transform, "NO");
        return Prefab(window);
    }

    static GameObject PurchaseWindowPrefab()
    {
        GameObject window = Make("GoldPurchaseWindow", null);
        PurchaseButtons(window.transform);
        Button("ClosePurchaseButton", window.transform, typeof(MessageNOButton));
        return Prefab(window);
    }

    static GameObject HouseAdWindowPrefab()
    {
        GameObject window = Make("HouseAdWindow", null);
        HouseAdList list = Make("HouseAdList", window.transform).AddComponent<HouseAdList>();
        // The first list item gets both a sprite and a texture child; the default sprite names are
        // given as an array of two.
        list.houseAdDefaultSpriteName = new string[] { "houseAd1", "houseAd2" };
        list.firstListItemSprite = Sprite("HouseAdSprite", list.transform, "houseAd1").GetComponent<UISprite>();
        list.firstListItemTexture = Make("HouseAdListItem", list.transform, typeof(UITexture), typeof(HouseAdListItem)).GetComponent<UITexture>();
        Button("HouseAdWindowCloseButton", window.transform, typeof(HouseAdWindowCloseButton));
        return Prefab(window);
    }

    static GameObject FacebookWindow(Transform parent, FacebookLeaderboardPannel facebook)
    {
        // A live window under MessageWindow, not a template.
        GameObject window = Make("FacebookWindow", parent);
        GameObject login = Make("FacebookLoginButton", window.transform, typeof(FacebookLoginButton));
        Sprite("Sprite (facebookLoginButton)", login.transform, "facebookLoginButton");
        Sprite("Sprite (facebookIcon)", login.transform, "facebookIcon");
        Button("InviteButton", window.transform, typeof(InviteButton));
        GameObject inviteReward = Button("InviteRewardButton", window.transform, typeof(InviteRewardButton));
        facebook.inviteRewardButton = inviteReward.GetComponent<UISprite>();
        facebook.inviteRewardButtonScript = inviteReward.GetComponent<InviteRewardButton>();
        facebook.inviteRewardButtonLabel = Label("Label", inviteReward.transform, "Invite").GetComponent<UILabel>();
        Button("CloseFacebookWindowButton", window.transform, typeof(CloseFacebookWindowButton));
        // Deactivated only after all its children exist, so GameHost.Visible skips the window and
        // its buttons until it is activated again.
        window.SetActive(false);
        return window;
    }

    static GameObject JewelPrefab()
    {
        // The jewel root has UIImageButton but no sprite of its own. The Background child starts
        // as Cube1, and ForeGround is given an empty sprite name.
        GameObject jewel = Make("Cube", null, typeof(UIImageButton));
        Sprite("Background", jewel.transform, "Cube1");
        Sprite("ForeGround", jewel.transform, "");
        GameCube cube = jewel.AddComponent<GameCube>();
        cube.DestroyEffectRed = EffectPrefab("DestroyEffectRed");
        cube.DestroyEffectBlue = EffectPrefab("DestroyEffectBlue");
        cube.DestroyEffectYellow = EffectPrefab("DestroyEffectYellow");
        cube.DestroyEffectGreen = EffectPrefab("DestroyEffectGreen");
        cube.DestroyEffectOri = EffectPrefab("DestroyEffectOri");
        cube.DestroyEffectPurple = EffectPrefab("DestroyEffectPurple");
        cube.DestroyingEffectPrefab = EffectPrefab("DestroyingEffect");
        cube.DestroyRockPrefab = EffectPrefab("DestroyRock");
        return Prefab(jewel);
    }

    static GameObject FriendIconPrefab()
    {
        GameObject icon = Make("FriendIcon", null);
        // The Texture child is not assigned to any field of the script here.
        Make("Texture", icon.transform, typeof(UITexture));
        FriendIconItemScript script = icon.AddComponent<FriendIconItemScript>();
        script._playerName = Label("PlayerName-Label", icon.transform, "").GetComponent<UILabel>();
        script._defaultIcon = Sprite("DefaultIcon", icon.transform, "defaultIcon").GetComponent<UISprite>();
        script._borderSprite = Sprite("Border", icon.transform, "iconBorder").GetComponent<UISprite>();
        return Prefab(icon);
    }

    static GameObject EffectPrefab(string name)
    {
        // The sprite name matches the template name, and DestroyMe2S is added to each effect.
        return Prefab(Sprite(name, null, name, typeof(DestroyMe2S)));
    }

    static GameObject Prefab(GameObject go)
    {
        // Returns what MakeAsset gives back; every caller stores or extends that returned object
        // rather than the one passed in.
        return Engine.MakeAsset(go);
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // A null parent leaves the object at the root, as the managers and templates are.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the local position, rotation and scale, so positions set
            // afterwards are relative to the parent.
            go.transform.SetParent(parent, false);
        }
        // Components are added in the order given.
        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        return go;
    }

    static GameObject Sprite(string name, Transform parent, string spriteName, params Type[] components)
    {
        // The first type assignable to UISprite becomes the widget, for example UISlicedSprite or
        // UIFilledSprite; with none, a plain UISprite is used.
        Type spriteType = Array.Find(components, c => typeof(UISprite).IsAssignableFrom(c)) ?? typeof(UISprite);
        GameObject go = Make(name, parent, spriteType);
        // The sprite name is set before any other component is added.
        go.GetComponent<UISprite>().spriteName = spriteName;
        foreach (Type c in components)
        {
            // Skips the widget type so it is not added a second time; every other listed type is
            // added in order.
            if (c != spriteType)
            {
                go.AddComponent(c);
            }
        }
        return go;
    }

    static GameObject Button(string name, Transform parent, Type script)
    {
        // The sprite name equals the object name, so Button("HintButton", ...) gets sprite name
        // HintButton, UIImageButton and then the HintButton script.
        return Sprite(name, parent, name, typeof(UIImageButton), script);
    }

    static GameObject Label(string name, Transform parent, string text, params Type[] components)
    {
        // The UILabel comes first and its text is set before any listed script is added.
        GameObject go = Make(name, parent, typeof(UILabel));
        go.GetComponent<UILabel>().text = text;
        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        return go;
    }
}
