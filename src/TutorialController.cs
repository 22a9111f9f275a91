/*
 * Sets up the first tutorial by disabling touch on the fish, showing the panel and a fully
 * transparent first text, and hiding the later texts and background. ChangeEnabledTracks turns off
 * the collider of the current track only and enables all the others.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	[SerializeField] private GameObject[] tracks;
	[SerializeField] private GameObject fish;
	[SerializeField] private GameObject panel;
	[SerializeField] private GameObject one;
	[SerializeField] private GameObject two;
	[SerializeField] private GameObject four;
	[SerializeField] private GameObject BG;
	
	void Start()
	{
		fish.GetComponent<Colorball>().disableTouch();

		this.panel.SetActive(true);
		this.one.SetActive(true);
		UnityEngine.UI.Text text = this.one.GetComponent<UnityEngine.UI.Text>();
		Color color = text.color;
		text.color = new Color(color.r, color.g, color.b, 0.0f);
		this.two.SetActive (false);
		this.four.SetActive (false);
		this.BG.SetActive (false);
	}

	public void ChangeEnabledTracks(GameObject curTrack)
	{
		foreach (GameObject t in tracks) {
			if (t != curTrack) {
				t.GetComponent<CircleCollider2D>().enabled = true;
			}
		}
		curTrack.GetComponent<CircleCollider2D>().enabled = false;
	}
}
