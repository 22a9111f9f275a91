/*
 * Halts a tutorial track for the player. Each Player entry switches the enabled tracks. The entry
 * that brings rotateCount to 0 pauses the track's tweens, shows the next text and enables touch.
 * Update then waits for the fish to leave a track before resuming, swapping text 1 for text 2,
 * stopping the background animation and disabling touch.
 */
using UnityEngine;

public class Tutorial_Stopper : MonoBehaviour
{
	[SerializeField] GameObject currentTrack;
	[SerializeField] GameObject BG;
	[SerializeField] GameObject[] descriptWords;
	[SerializeField] TutorialController controller;
	bool clickFlag = false;
	GameObject fish;
	[SerializeField] bool isFirst;
	[SerializeField] private int rotateCount = 1;

	void Update()
	{
		if (clickFlag) {
			if(fish.GetComponent<Colorball>().IsInTrack()) {
				return;
			}
			clickFlag = false;
			iTween.Resume(currentTrack);
			if(descriptWords[1] != null) {
				descriptWords[1].SetActive(false);
			}
			if(descriptWords[2] != null) {
				descriptWords[2].SetActive(true);
			}
			BG.animation.Stop();
			fish.GetComponent<Colorball>().disableTouch();
		}
	}

	void OnTriggerEnter2D(Collider2D objectCollider)
	{
		if (objectCollider.gameObject.tag != "Player") {
			return;
		}

		
		this.controller.ChangeEnabledTracks (this.currentTrack);

		// With rotateCount 2 the first entry only switches tracks and the second halts the track;
		// later entries push the count below 0 and never halt it again.
		this.rotateCount --;
		if (this.rotateCount != 0) {
			return;
		}

		if (this.descriptWords [0] != null) {
			this.descriptWords [0].SetActive (false);
		}
		if (this.isFirst) {
			//1個目の説明文だけ、最初から表示しておく
			UnityEngine.UI.Text t = this.descriptWords[1].GetComponent<UnityEngine.UI.Text>();
			Color c = t.color;
			t.color = new Color(c.r, c.g, c.b, 1);
		} else {
			this.descriptWords [1].SetActive (true);
		}
		this.fish = objectCollider.gameObject;
		this.clickFlag = true;
		this.fish.GetComponent<Colorball> ().enableTouch ();
		iTween.Pause (this.currentTrack);
		if (!this.BG.activeSelf) {
			this.BG.SetActive (true);
		}
		this.BG.animation.Play ();
	}
}
