/*
 * Fades the timer's child pieces out one after another, skipping the center piece, then
 * deactivates the object. Disappear gives each piece a tenth of the total, so 5 seconds means 0.5
 * s per piece.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
	private float disappearTimeOnce = 0;
	
	public void Disappear(float time)
	{
		disappearTimeOnce = time/10;
		StartCoroutine("DisappearInOrder");
	}
	
	IEnumerator DisappearInOrder()
	{
		foreach (Transform child in this.transform) {
			if(child.name == "gimmick_timer_center") {
				continue;
			}
			iTween.FadeTo(child.gameObject, iTween.Hash("name", "timerFade", "alpha", 0.0f, "time", disappearTimeOnce, "easeType", "linear"));
			yield return new WaitForSeconds(disappearTimeOnce);
		}
		gameObject.SetActive(false);
	}
}
