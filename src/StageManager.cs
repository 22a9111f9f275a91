/*
 * Drives the game's screen flow between title, stage select and play by toggling the assigned UI
 * and scene objects. It also owns the play session: it clones a stage prefab, tracks the active
 * level, records progress and reports achievements. The highest unlocked level and the audio
 * on/off choice are read through SecurePlayerPrefs in Start and written back with
 * PlayerPrefs.Save. activeLevel is 1-based and 0 means no stage is running. EndStage resets it, so
 * Restart and StartNextStage capture the level before ending the stage.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class StageManager : MonoBehaviour
{
	public GameObject[] stages;
	public GameObject[] colorMarks;
	public GameObject goalMark;
	public GameObject titleScene;	
	public GameObject titleUI;
	public GameObject stageSelectUI;
	public GameObject stageSelectCanvas;
	public GameObject gameCommon;
	public GameObject gameUI;
	public GameObject clearUI;
	public GameObject rankUsBtn;
	public GameObject controlPanel;
	public GameObject audioOffImg;
	public GameObject gameBG;
	private GameObject currentStage;
	private GameObject activeStage;
	public GameObject[] tutorialUIs;
	/// <summary>
	/// Highest level the player may start, 1-based; StageSelectToGame rejects anything above it and
	/// SaveClearedLevel only ever raises it.
	/// </summary>
	private int nextLevel = 1;
	public GameObject adUI;
	public GameObject adBtnNo3;
	public GameObject adControl;
	private UnityEngine.UI.Button adCtrlBtn;
	private string nextLevelKey = "next";
	private string audioSettingKey = "audio";
	private string password = "PLACEHOLDER_PREFS_PASSWORD";
	private bool isAudioOn = true;
	/// <summary>
	/// Starts false and changes only through SetAdAble; ShowAdUI does nothing while it is false.
	/// </summary>
	private bool isAdAble = false;
	/// <summary>
	/// 1-based index of the running stage, 0 while none runs.
	/// </summary>
	private int activeLevel = 0;
	/// <summary>
	/// ShowClearUI shows rankUsBtn once nextLevel is at least this value, which SaveClearedLevel
	/// sets when level 3 is cleared.
	/// </summary>
	private int levelAbleToRank = 4;

	//for gree
	[SerializeField]
	private bool isWFS = true;

	[SerializeField]
	private AudioSource gameBGM;
	[SerializeField]
	private AudioSource environmentBGM;


	private static StageManager instance;
	/// <summary>
	/// Returns the instance registered in Awake; if there is none yet, it creates an empty
	/// GameObject with a fresh StageManager whose GameObject references are unset.
	/// </summary>
	public static StageManager GetInstance{ 
		
		get{ 
			if (instance == null) {
				instance = new GameObject ("StageManager").AddComponent<StageManager> ();
			}
			return instance;
		}
		
	}

	void Awake()
	{
		// Each StageManager that awakes replaces the static instance.
		instance = this;
	}

    void Start()
	{
		string savedLevel = SecurePlayerPrefs.GetString(nextLevelKey, password);
		if (savedLevel == null) {
			return;
		}

		// A stored value that is not an integer resets progress to level 1.
		if (!int.TryParse (savedLevel, out this.nextLevel)) {
			this.nextLevel = 1;
		}

		string audioSetting = SecurePlayerPrefs.GetString(audioSettingKey, password);
		// Any stored value other than "off", including a missing one, means audio on.
		if (audioSetting == "off") {
			this.isAudioOn = false;
		} else {
			this.isAudioOn = true;
		}

		// Muting pauses the AudioListener rather than stopping the music sources, which PlayBGM
		// starts regardless of the setting.
		AudioListener.pause = !this.isAudioOn;
		audioOffImg.SetActive (!this.isAudioOn);

		PlayBGM (true);

		// Computes the camera's right limit once from the background; Swirl and TrackCenter read
		// it back through GetXMaxPos.
		SetCameraMaxPos ();

		ADCAdManager.Instance.ForceInitiate ();
		AdMobManager.Instance.ForceInitiate ();
		// ActivateStage uses this cached button, so no stage can be activated before Start has
		// run.
		this.adCtrlBtn = adControl.GetComponent<UnityEngine.UI.Button> ();

        GoogleLogin();
    }

    void Update()
    {
        // The Android back button steps one screen back. It checks game, then stage select, then
        // title, so only the frontmost screen reacts, and on the title screen it quits.
        if (Application.platform == RuntimePlatform.Android &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameUI.activeSelf)
            {
                GameToStageSelect();
            }
            else if (stageSelectUI.activeSelf)
            {
                StageSelectToTitle();
            }
            else if (titleUI.activeSelf)
            {
                //パソコンではゲーム終了動作をしない
                Application.Quit();
            }
        }
    }

    void OnApplicationPause(bool flag)
    {
        // On resume the listener is unpaused only if the user's setting is on, so a muted game
        // stays muted.
        if (flag)
        {
            //アプリを最小化したら、
            AudioListener.pause = true;
        }
        else
        {
            //アプリを復帰したら
            if (this.isAudioOn)
            {
                AudioListener.pause = false;
            }
            else
            {
                AudioListener.pause = true;
            }
        }
    }

	public bool IsAudioOn()
	{
		return this.isAudioOn;
	}

	public void ToggleAudioSetting()
	{
		this.isAudioOn = !this.isAudioOn;
		this.audioOffImg.SetActive(!this.isAudioOn);
		AudioListener.pause = !this.isAudioOn;
		this.SaveAudioSetting();
	}

	private void SaveAudioSetting()
	{
		string audioSetting = "on";
		if (!this.isAudioOn)
		{
			audioSetting = "off";
		}
		SecurePlayerPrefs.SetString(audioSettingKey, audioSetting, password);
		PlayerPrefs.Save();
	}
	
	public void TitleToStageSelect()
	{
		this.titleScene.SetActive(false);
		this.titleUI.SetActive(false);
		this.stageSelectCanvas.SetActive(true);
		this.stageSelectUI.SetActive(true);
	}
	
	/// <summary>
	/// Ignores locked levels, taps while the control panel is open, and levels past the stages
	/// array; with nextLevel 3, a request for level 4 does nothing.
	/// </summary>
	public void StageSelectToGame(int level)
	{
		if (level > this.nextLevel) {
			return;
		}
		if (this.controlPanel.activeSelf) {
			return;
		}
		if (level <= this.stages.Length) {
			stageSelectCanvas.SetActive (false);
			this.stageSelectUI.SetActive (false);
			this.controlPanel.SetActive(false);
			this.gameCommon.SetActive (true);
			this.gameUI.SetActive (true);
			StartStage (level);
		}
	}
	
	public void GameToStageSelect()
	{
		EndStage ();
		this.gameCommon.SetActive (false);
		this.gameUI.SetActive (false);
		this.stageSelectCanvas.SetActive (true);
		this.stageSelectUI.SetActive (true);
	}
	
	public void StageSelectToTitle()
	{
		this.stageSelectCanvas.SetActive (false);
		this.stageSelectUI.SetActive (false);
		this.controlPanel.SetActive(false);
		this.titleScene.SetActive (true);
		this.titleUI.SetActive (true);
	}
	
	public void ShowControlPanel()
	{
		this.controlPanel.SetActive(true);
	}
	
	public void HideControlPanel()
	{
		this.controlPanel.SetActive(false);
	}
	
	/// <summary>
	/// activeLevel is saved before EndStage zeroes it and then restored, so ActivateStage clones
	/// the same currentStage again.
	/// </summary>
	public void Restart()
	{
		int stage = this.activeLevel;
		EndStage();
		this.activeLevel = stage;
		ActivateStage();
	}
	
	public void StartStage(int index)
	{
		SetActiveStage (index);
		this.ActivateStage ();
	}
	
	/// <summary>
	/// Stops all iTween tweens and destroys the clone. It hides the clear UI and, when ads are
	/// enabled, the ad UI. It then resets the ad counter and the camera, clears activeLevel and
	/// hides all tutorial overlays.
	/// </summary>
	public void EndStage()
	{
		iTween.Stop ();
		
		Destroy(this.activeStage);
		ShowClearUI(false);
		this.ShowAdUI(false);
		this.ResetAdLimit();
		Camera.main.GetComponent<SmoothCamera2D>().Reset();
		activeLevel = 0;
		foreach(GameObject tutorial in tutorialUIs)
		{
			tutorial.SetActive(false);
		}
	}
	
	/// <summary>
	/// Does nothing when no stage is running or on the last stage. Otherwise it takes activeLevel +
	/// 1 before EndStage zeroes it; from level 5 this loads stages[5], the sixth entry.
	/// </summary>
	public void StartNextStage()
	{
		if (this.activeLevel <= 0) {
			return;
		}

		if (IsLastStage ()) {
			return;
		}
		
		int level = this.activeLevel + 1;
		EndStage ();
		SetActiveStage (level);
		ActivateStage ();
	}
	
	public void ShowClearUI(bool flag)
	{
		this.clearUI.SetActive(flag);

		if (flag) {
			// The share button is found by its child name under clearUI.
			Transform externalShareBtn = this.clearUI.transform.FindChild("AirdropBtn");
			externalShareBtn.GetComponent<ShareBtn>().SetClearMessage(this.activeLevel, 2);
			if (GetNextLevel() >= this.levelAbleToRank) {
				this.rankUsBtn.SetActive(true);
				this.rankUsBtn.GetComponent<RankUsBtn>().SetReviewLink (this.isWFS);
			} else {
				this.rankUsBtn.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Maps the 1-based level to stages[index - 1]; a level past the end leaves activeLevel and
	/// currentStage unchanged.
	/// </summary>
	private void SetActiveStage(int index)
	{
		if (index <= stages.Length) {
			activeLevel = index;
			currentStage = stages [index - 1];
		}
	}
	
	private void ActivateStage()
	{
		// A clone is used so EndStage can destroy it and each start or restart gets a fresh copy.
		this.activeStage = (GameObject)GameObject.Instantiate(this.currentStage);
		this.activeStage.SetActive (true);

		// Levels 1 and 2 disable the ad control; from level 3 it is enabled and ads are allowed.
		if (this.activeLevel < 3) {
			this.adCtrlBtn.interactable = false;
		} else {
			this.adCtrlBtn.interactable = true;
			SetAdAble(true);
		}
	}
	
	public int GetNextLevel()
	{
		return this.nextLevel;
	}
	
	public void SaveClearedLevel()
	{
		// Progress is raised only, so replaying an early level never lowers it; achievements are
		// checked on every clear.
		if(activeLevel + 1 > this.nextLevel){
			this.nextLevel = activeLevel + 1;
			SecurePlayerPrefs.SetString (nextLevelKey, this.nextLevel.ToString(), password);
			PlayerPrefs.Save ();
		}
		CheckAchievement ();
	}
	
	public GameObject GetActiveStage()
	{
		return this.activeStage;
	}
	
	public bool IsLastStage()
	{
		// True when activeLevel reaches the number of stages, e.g. level 10 of 10.
		return (this.activeLevel >= stages.Length);
	}
	
	public void ResetColorSamples(
		string color, 
		int    curStep, 
		string goalColor, 
		int    goalStep)
	{
		// Mark i gets shade i+1 of color at full alpha. Only the mark for curStep twinkles, and
		// the others are stopped and rewound.
		for (int i = 0; i < colorMarks.Length; i++) {
			Color c = ColorManager.getInstance.getColor (color, (i + 1));
			c.a = 1.0f;
			colorMarks[i].GetComponent<SpriteRenderer>().color = c;
			Animation anim = colorMarks[i].GetComponent<Animation>();
			if (i + 1 == curStep) {
				anim.Play();
			} else {
				anim.Stop();
				anim["ColorSampleTwinkle"].time = 0.0f;
			}
		}
		SetGoalMarkPos(color, goalColor, goalStep);
	}
	
	/// <summary>
	/// Same highlight logic as ResetColorSamples, but each mark keeps its current color and only
	/// its alpha is forced back to 1.
	/// </summary>
	public void SetColorStep(int curStep)
	{
		for (int i = 0; i < colorMarks.Length; i++) {
			Color c = colorMarks[i].GetComponent<SpriteRenderer>().color;
			colorMarks[i].GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 1.0f);
			Animation anim = colorMarks[i].GetComponent<Animation>();
			if(i + 1 == curStep){
				anim.Play();
			}else{
				anim.Stop();
				anim["ColorSampleTwinkle"].time = 0.0f;
			}
		}
	}

	private void PlayBGM(bool flag){
		if (flag) {
			gameBGM.Play ();
			environmentBGM.Play();
		} else {
			gameBGM.Pause ();
			environmentBGM.Pause ();
		}
	}

	private void SetCameraMaxPos(){
		Vector3 maxPos = gameBG.renderer.bounds.max; 
		// Right limit = background's right edge − world x of the screen's right edge − 0.5; a
		// background ending at x 30 with the screen edge at x 5 gives 24.5.
		maxPos.x -= Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x;
        maxPos.x -= 0.5f;
        Camera.main.GetComponent<SmoothCamera2D>().SetXMaxPos(maxPos.x);
    }
	
	private void SetGoalMarkPos(string currentColor, string goalColor, int goalStep)
	{
		// The goal mark shows only when the current color matches the goal color, and it sits on
		// the 1-based goalStep mark.
		if (currentColor != goalColor) {
			this.goalMark.SetActive (false);
		} else {
			this.goalMark.SetActive (true);
			Vector3 pos = colorMarks[goalStep - 1].transform.position;
			goalMark.transform.position = pos;
		}
	}

	public int GetActiveLevel()
	{
		return this.activeLevel;
	}

	public void ShowAdUI(bool flag)
	{
		if (!this.isAdAble) {
			return;
		}

		if (flag) {
			//クリアしてから広告ボタンの画面が残っているときは表示させない
			if (this.clearUI.activeSelf) {
				return;
			}
			this.adUI.SetActive (true);
		} else {
			this.adUI.SetActive(false);
			// Hiding the ad UI also unpauses the listener if the user's audio setting is on.
			if(this.IsAudioOn() && AudioListener.pause){
				AudioListener.pause = false;
			}
		}
	}

	public void ResetAdLimit()
	{
		this.adBtnNo3.GetComponent<AdBtn> ().ResetShowedTimes ();
	}

	public void SetAdAble(bool flag)
	{
		// Ignored while activeLevel is below 3, including when no stage runs, so the previous
		// state stays.
		if (this.activeLevel < 3) {
			return;
		}

		this.isAdAble = flag;
	}


    //	####################
	//	Google play game service
	//	####################

	// 起動時にGoogle Play ゲームへ接続させておくと、
	// 実績/スコア 送信で、その度にログインを求められる事は無くなる。
	private void GoogleLogin()
	{
		// Skips setup when already signed in. Otherwise Play Games is activated as the Social
		// backend before sign-in, and the result is ignored.
		if (Social.localUser.authenticated) {
			return;
		}

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
			.Builder()
				.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate( (bool result) => {
		});
	}

	private void UnlockGoogleAchievement (string id)
	{
		// Reporting 100 percent progress unlocks the achievement; the callback result is ignored.
		Social.ReportProgress (id, 100.0, (bool result) => {
		});
	}

	private void CheckAchievement ()
	{
		// Finds activeLevel in AchievementList.levels. The matching index picks the id from
		// achievements_wfs or achievements_gree by isWFS, and unlisted levels report nothing.
		int matchedLevelIndex = -1;
		for (int i = 0; i < AchievementList.levels.Length; i ++) {
			if (this.activeLevel == AchievementList.levels [i]) {
				matchedLevelIndex = i;
				break;
			}
		}
		if (matchedLevelIndex > -1 ) {
			if (this.isWFS) {
				UnlockGoogleAchievement (AchievementList.achievements_wfs [matchedLevelIndex]);
			} else {
				UnlockGoogleAchievement (AchievementList.achievements_gree [matchedLevelIndex]);
			}
		}
	}

	public void ShowAchievementUI () {
		// When not signed in, it signs in first and opens the achievements screen only on success.
		if (!Social.localUser.authenticated) {
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
				.Builder()
					.Build();
			
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate( (bool result) => {
				if(result){
					Social.ShowAchievementsUI();
				}
			});
		} else {
			Social.ShowAchievementsUI ();
		}
	}

	public bool IsWFS()
	{
		return this.isWFS;
	}
}
