/*
 * Forwards UI button calls to the scene's StageManager, which is found once in Start, so the
 * handlers rely on Start having run.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	private StageManager sm;

	// Use this for initialization
	void Start () {
		sm = FindObjectOfType<StageManager>();
	}

	public void SetStart() {
		sm.TitleToStageSelect();
	}

	public void BackToStageSelect() {
		sm.GameToStageSelect();
	}

	public void Retry() {
		sm.Restart();
	}

	public void BackToTitle() {
		sm.StageSelectToTitle();
	}

	public void ShowControlPanel() {
		sm.ShowControlPanel();
	}

	public void HideControlPanel() {
		sm.HideControlPanel();
	}

	public void TiggleAudio() {
		sm.ToggleAudioSetting();
	}

	public void StartNextStage() {
		sm.StartNextStage();
	}

	public void ShowAdUI() {
		// The same call shows the ad UI when given true and returns to the game when given false.
		sm.ShowAdUI(true); 
	}

	public void BackToGame() {
		sm.ShowAdUI(false); 
	}

	public void ShowAchievement() {
		sm.ShowAchievementUI();
	}
}
