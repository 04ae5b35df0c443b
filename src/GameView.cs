/*
 * Runs the in-game screen's panels and holds the current stage, target and score, with a static
 * instance that the labels and buttons reach through GetInstance. Each transition is a chain of
 * iTween scale or move tweens: "onComplete" names a method on this object, and that method starts
 * the next step. A loss runs TimeUp and the game-over scale-out, which ends on the main view. A
 * win runs StageVictory, a complete-level scale-out and GameClear. A start runs GameStart or
 * GameStartFromStage, then NextStage, then the engine starts. Pausing uses the _pause flag and
 * slides a pause panel between x -768 and on-screen. Start must run before any other method,
 * because it looks up the panels.
 */
using UnityEngine; 

public class GameView : MonoBehaviour {	
	/// <summary>
	/// This is a different panel from the private _gameOverPanel that Start finds by child name.
	/// The only use of this inspector-set panel is the shrink in Start; TimeUp and the other
	/// game-over tweens act on the child named GameOver-Panel.
	/// </summary>
	public UIPanel _gameoverPanel;
	public UIPanel _nextStagePanel;

	public UIPanel _completeLevelPanel;
	/// <summary>
	/// Assigned in Start, so GetInstance returns null until this component has started.
	/// </summary>
	private static GameView _instance = null;
	private UIPanel	_timeupPanel ;
	private Vector3 _timeupPanelOrigPosition;
	private UIPanel	_gameOverPanel ;
	private UIPanel	_newScorePanel ;
	private UIPanel _pausePanel;
	private UILabel _scoreLabel;
	private NumberLabel _scoreScript;
	/// <summary>
	/// Update counts frames once OnTimeupFadeInCompleteEx arms the counter. OnTimeupFadeInComplete
	/// fires on the 61st frame, when the count first exceeds 60.
	/// </summary>
	private const int TIME_UP_LAST_FRAMES = 60;
	private bool timeupStart = false;
	private int timeupFrameCount = 0;

	/// <summary>
	/// Set only by GamePause. It is cleared by RestartLevel, NewGame, BackMainMenuEx and
	/// OnPausePanelFadeOutComplete. RestartLevel, NewGame and GameResume do nothing while it is
	/// false.
	/// </summary>
	private bool _pause = false;

	/// <summary>
	/// Durations in seconds for scaling panels in to full size and back out to scaleToAmt.
	/// </summary>
	public float tweenInTime = 0.5f;
	public float tweenOutTime = 0.3f;

	/// <summary>
	/// While the next-stage panel is up, this holds the previous stage; during play it holds the
	/// current one. GameStartFromStage(5) stores 4, the panel shows 5, and
	/// OnNextStagePanelFadeOutComplete raises it to 5.
	/// </summary>
	private int _stage;
	private int _target;
	private int _score;
	
	private Vector3 _stagePanelPos = new Vector3(-55, 426, -1);

	/// <summary>
	/// A near-zero scale that serves as the hidden state of the scaled panels; showing one means
	/// tweening it to scale 1.
	/// </summary>
	private Vector3 scaleToAmt = new Vector3(0.001f, 0.001f, 0.001f);
	
	// Use this for initialization
	void Start () {
		_instance = this;
		_pause = false;

		// transform.Find returns null for a missing child, so a renamed child makes this line
		// throw at start-up.
		_gameOverPanel = (UIPanel)transform.Find("GameOver-Panel").GetComponent(typeof(UIPanel));
		_pausePanel = (UIPanel)transform.Find("Pause-Panel").GetComponent(typeof(UIPanel));
		_timeupPanel = (UIPanel)transform.Find("Timeup-Panel").GetComponent(typeof(UIPanel));
		_newScorePanel = (UIPanel)transform.Find("NewScore-Panel").GetComponent(typeof(UIPanel));

		// The scaled panels start hidden; later tweens grow them to 1 and shrink them back here.
		_gameoverPanel.transform.localScale = scaleToAmt;
		_nextStagePanel.transform.localScale = scaleToAmt;

		_completeLevelPanel.transform.localScale = scaleToAmt;
	}
	
	// Update is called once per frame
	void Update () {
		// Only OnTimeupFadeInCompleteEx sets the flag, and OnTimeupFadeInComplete clears it first,
		// so each arming fires once.
		if(timeupStart == true){
			timeupFrameCount++;
			if(timeupFrameCount > TIME_UP_LAST_FRAMES){
				OnTimeupFadeInComplete();
			}
		}
	}

	/// <summary>
	/// Unity passes true when the app goes to the background. GamePause then applies its own
	/// checks, so this only pauses a game that is actually running.
	/// </summary>
	void OnApplicationPause(bool pause) {		
		if(pause == true){
			GamePause();
		}
	}

	void OnApplicationFocus(bool lose) {		
	}
	
	public static GameView GetInstance(){
		return _instance;
	}

	public void TimeUp(){
		Debug.Log("TimeUp  enter");
		// The panel grows over tweenInTime. The completion callback shrinks it again at once, so
		// it shows only as a pop.
		iTween.ScaleTo(_gameOverPanel.gameObject, iTween.Hash("scale", new Vector3(1,1, 1),"time", tweenInTime,"islocal",true,
		                              "onComplete", "OnGameOverScaleInComplete","onCompleteTarget", this.gameObject
		                              ));
	}

	public void OnGameOverScaleInComplete(){
		Debug.Log("OnGameOverScaleInComplete  enter");
		iTween.ScaleTo(_gameOverPanel.gameObject, iTween.Hash("scale", scaleToAmt, "time", tweenOutTime, "islocal", true,
		                              "onComplete", "OnGameOverScaleOutComplete", "onCompleteTarget", this.gameObject
		                              ));		
	}

	public void OnGameOverScaleOutComplete(){
		Debug.Log("OnGameOverScaleOutComplete  enter");
		// The engine is destroyed before the main view is shown. The failure event is tagged with
		// UserManager's stage, not this class's _stage.
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
		
		AdBannerManager.GetInstance().ShowInterstitialAD();	
		Umeng.GA.FailLevel("Level " + UserManager.GetInstance().Stage);
	}
	
	/// <summary>
	/// Arms the frame counter; about 60 frames later Update runs OnTimeupFadeInComplete.
	/// </summary>
	public void OnTimeupFadeInCompleteEx() {
		timeupStart = true;
		timeupFrameCount = 0;		
	}

	public void StageLose() {
	}

	/// <summary>
	/// The win chain: the complete-level panel grows, OnCompleteLevelFadeInComplete moves
	/// StageManager on and shrinks the panel, then OnCompleteLevelFadeOutComplete calls GameClear.
	/// </summary>
	public void StageVictory() {
		Debug.Log("StageVictory  enter");
		iTween.ScaleTo(_completeLevelPanel.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),"time", tweenInTime,"islocal",true,
		                                                           "onComplete", "OnCompleteLevelFadeInComplete",
		                                                           "onCompleteTarget", this.gameObject
		                                                           ));
	}

	public void OnCompleteLevelFadeInComplete(){
		StageManager.GetInstance().GotoNextStage();
		iTween.ScaleTo(_completeLevelPanel.gameObject, iTween.Hash("scale", scaleToAmt, "time", tweenOutTime, "islocal", true,
		                                                           "onComplete", "OnCompleteLevelFadeOutComplete",
		                                                           "onCompleteTarget", this.gameObject
		                                                           ));
	}

	/// <summary>
	/// Works like GameStart but keeps _stage and the score: it shows the level view and offers
	/// stage _stage+1 on the next-stage panel.
	/// </summary>
	public void NotifyGameClearFinishExt(){
		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_LEVEL);
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage+1);

		// NextStage moves the panel to the top corner, so it is put back at the centre before it
		// grows again.
		_nextStagePanel.transform.localPosition = new Vector3(0,0, -2);	
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),"time", tweenInTime,"islocal",true,
		                                            "onComplete", "OnNextStagePanelFadeInComplete",
		                                            "onCompleteTarget", this.gameObject
		                                            ));
		
	}

	public void NotifyGameClearFinish(){
		Debug.Log("NotifyGameClearFinish   stage="+UserManager.GetInstance().Stage);
		// Either condition opens the chapter-complete view without logging FinishLevel or showing
		// an ad. If CityNumPerStage were 8, stages 1, 9 and 17 would match, since 9 % 8 == 1.
		// Every other stage goes to the map.
		if(  (UserManager.GetInstance().Stage % MapPanel.GetInstance().CityNumPerStage == 1) ||  (UserManager.GetInstance().Stage == MapPanel.MAX_STAGE) ){
			GameEngine.GetInstance().GameDestroy();
			UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_CHAPTER_COMPLETE);
		}else{
			GameEngine.GetInstance().GameDestroy();
			Umeng.GA.FinishLevel("Level " + UserManager.GetInstance().Stage);
			UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAP);
			AdBannerManager.GetInstance().ShowInterstitialAD();
		}
	}

	public void OnCompleteLevelFadeOutComplete(){
		GameEngine.GetInstance().GameClear();
	}

	// 倒计时归零
	public void OnTimeupFadeInComplete() {
		timeupStart = false;
		
		GameEngine.GetInstance().GameDestroy();
		iTween.MoveTo(_timeupPanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 2, "islocal", true,
		                                            "onComplete", "OnTimeupFadeOutComplete",
		                                            "onCompleteTarget", this.gameObject
		                                            ));

		// The branches are checked in order. Reaching the target does nothing here. A score equal
		// to the high score still counts as a new record.
		if(_score >= _target){
			// 游戏过关处理	
			
		}else if(_score >=  UserManager.GetInstance().GetHighScore()  ){
			// 游戏结束，并破当前记录			
			UserManager.GetInstance().SetNewHighScore(_score);			
			iTween.MoveTo(_newScorePanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2), "time", 2, "islocal", true,
			                                                      "onComplete", "OnNewScorePanelFadeInComplete",
			                                                      "onCompleteTarget", this.gameObject
			                                                      ));			
		}else{
			// 游戏结束，没有破当前记录			
			iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2), "time", 2, "islocal", true				                                                     
			                                                      ));			
		}
	}

	// 游戏结束界面淡出以后做的处理
	// 游戏开始
	public void OnGameOverPanelFadeOutComplete(){
		GameEngine.GetInstance().GameStart();
	}

	// 游戏结束界面淡好以后的处理
	public void OnGameOverPanelFadeInComplete(){
	}
	
	// 游戏结束警告淡出以后的处理
	public void OnTimeupFadeOutComplete(){
	}

	// 过关画面淡入以后的处理
	public void OnNextStagePanelFadeInComplete(){
		NextStage();
	}

	// 过关画面淡出以后的处理
	// 下一关开始
	public void OnNextStagePanelFadeOutComplete() {
		// The increment happens before the engine starts, so labels reading Stage show the stage
		// now being played.
		_stage++;
		GameEngine.GetInstance().GameStart();
	}

	public void FirstStage() {
	}

	/// <summary>
	/// Plays the sound, then shrinks the panel to 0.2 and moves it to (-45, 426, -2) together over
	/// tweenOutTime. The scale tween's callback starts the game. NextStageClick calls this only
	/// when time is not playing; OnNextStagePanelFadeInComplete calls it automatically.
	/// </summary>
	public void NextStage() {
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_STAGE_COMPLETE, 100, 2);

		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(0.2f,0.2f,0.2f), "time", tweenOutTime, "islocal", true,
		                                       "onComplete", "OnNextStagePanelFadeOutComplete",
		                                       "onCompleteTarget", this.gameObject
		                                       ));
		
		
		iTween.MoveTo(_nextStagePanel.gameObject, iTween.Hash("position", new Vector3(-45, 426, -2), "time", tweenOutTime, "islocal", true				                               
			));		
	}
	
	/// <summary>
	/// Pauses only when game time is playing, this view is not already paused, no end is pending
	/// and the engine is not paused. It then pauses the engine and slides the panel to the centre
	/// over 1 s.
	/// </summary>
	public void GamePause(){
		if(GameEngine.GetInstance().GameTimePlaying() == false){
			return;
		}
		
		if(_pause == true){
			return ;
		}
		
		if(GameEngine.GetInstance().GamePendingEnd() == true){
			return ;
		}
		
		if(GameEngine.GetInstance().IsGamePause() == true){
			return ;
		}
		
		GameEngine.GetInstance().GamePause();		
		_pause = true;

		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2), "time", 1, "islocal", true
		                                        ));
	}

	// 关卡重新开始
	public void RestartLevel(){		
		// Works only from the paused state. It hides the pause panel, destroys the game and
		// returns to the level view without changing _stage or the score.
		if(_pause == false){
			return ;
		}

		_pause = false;

		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 1, "islocal", true				                                       
			));
		
		GameEngine.GetInstance().GameDestroy();

		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_LEVEL);
	}

	/// <summary>
	/// Like RestartLevel, but GameStart afterwards resets _stage to 0 and the score to 0, and
	/// replays the next-stage panel.
	/// </summary>
	public void NewGame(){		
		if(_pause == false){
			return ;
		}
		
		_pause = false;
		
		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 1, "islocal", true
		                                                 ));
		
		GameEngine.GetInstance().GameDestroy();

		GameStart();
	}

	public void OnPausePanelFadeOutCompleteForNewGame(){
	}
	
	/// <summary>
	/// _pause stays true and the engine stays paused until the slide-out finishes;
	/// OnPausePanelFadeOutComplete then resumes and clears the flag.
	/// </summary>
	public void GameResume(){
		if(_pause == false) {
			return;
		}
		
		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 1, "islocal", true,
		                                           "onComplete", "OnPausePanelFadeOutComplete",
		                                            "onCompleteTarget", this.gameObject
		                                           ));
	}
	
	public void OnPausePanelFadeOutComplete(){
		GameEngine.GetInstance().GameResume();
		_pause = false;
	}
	
	/// <summary>
	/// The stage passed in counts from 1: stage 1 stores _stage 0, and the panel then shows 1.
	/// </summary>
	public void GameStartFromStage(int stage){
		Debug.Log("GameStartFromStage  enter  stage="+stage);
		_stage = stage-1;
		_score = 0;
		
		StageManager.GetInstance().GotoStage(stage);
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage+1);

		_nextStagePanel.transform.localPosition = new Vector3(0,0, -2);	
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),"time", tweenInTime,"islocal",true,
		                                            "onComplete", "OnNextStagePanelFadeInComplete",
		                                            "onCompleteTarget", this.gameObject
		                                            ));
	}

	/// <summary>
	/// Starts from the first stage: _stage 0 makes the panel show 1, and the fade-out raises _stage
	/// to 1 before the engine starts.
	/// </summary>
	public void GameStart(){
		_stage = 0;
		_score = 0;
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage+1);

		_nextStagePanel.transform.localPosition = new Vector3(0,0, -2);
		
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),"time", tweenInTime,"islocal",true,
		                                           "onComplete", "OnNextStagePanelFadeInComplete",
		                                           "onCompleteTarget", this.gameObject
		                                           ));
	}

	public void Replay() {
		GameStart();
	}

	/// <summary>
	/// Hides the pause panel and shows the main view without touching the engine; PauseBackButton1
	/// destroys the engine before it calls this.
	/// </summary>
	public void BackMainMenuEx() {
		iTween.MoveTo(_pausePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 2, "islocal", true				                                        
			));
		_pause = false;		
		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
	}

	/// <summary>
	/// Slides the game-over panel off to the right (+768), the opposite side from the pause panel.
	/// </summary>
	public void BackMainMenu() {
		iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(768, 0, 0), "time", 2, "islocal", true				                                     
			));
		UIManager.GetInstance().ShowView(UI_VIEW_TYPE.VIEW_MAIN);
	}

	//--------------------------------------
	// 创造高分输入完成  界面
	//
	public void NewScoreInputComplete(string name) {
		// Stores the entered name, then slides the new-score panel off while the game-over panel
		// slides in, both over 2 s.
		UserManager.GetInstance().SetUserName(name);

		iTween.MoveTo(_newScorePanel.gameObject, iTween.Hash("position", new Vector3(-768, 0, 0), "time", 2, "islocal", true,
		                                         "onComplete", "OnNewScorePanelFadeInComplete",
		                                              "onCompleteTarget", this.gameObject
		                                         ));

		iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -2), "time", 2, "islocal", true				                                       
			));
	}

	public int Stage {
		get {
			return _stage;
		}
		set {
			_stage = value;
		}
	}

	public int Target {
		get {
			return _target;
		}
		set {
			_target = value;
		}
	}

	/// <summary>
	/// Setting Score directly skips the target check; only AddScore shows the stage-complete panel.
	/// </summary>
	public int Score {
		get {
			return _score;
		}

		set {
			_score = value;
		}
	}

	/// <summary>
	/// Values of zero or less are ignored. "+v" always appears, and the first threshold that
	/// matches adds praise: above 300, above 200, above 120, above 80. For example, v = 150 shows
	/// "+150" and "Great!", and v = 80 shows only "+80".
	/// </summary>
	public void AddScoreByCombo(int v) {
		if(v <= 0){
			return ;
		}

		FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 280, 280, "+"+v.ToString());
		
		if(v > 300){
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Wowooooo!", 1.5f, 0.2f);
		}else if(v > 200){
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Excelent!", 1.5f, 0.2f);
		}else if(v > 120){
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Great!", 1.5f, 0.2f);
		}else if(v > 80){
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Good!", 1.5f, 0.2f);
		}
		
		AddScore(v);
	}

	/// <summary>
	/// Once the score reaches the target, every later call calls Show(true), but Show returns early
	/// while the panel is shown, so the effect plays once.
	/// </summary>
	public void AddScore(int v) {
		_score += v;

		if(_score >= _target){
			// 取得奖杯
			StageCompletePanel.GetInstance().Show(true);
		}
	}
}
