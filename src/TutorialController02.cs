/*
 * Advances a tutorial each time an object tagged Player enters this trigger. The first entry swaps
 * to the layer 2 text and the left line. The second swaps to the layer 3 text and the right line
 * and reveals the goal. Later entries hide both lines. Start shows the layer 1 text and the right
 * line, hides the goal's sprite and glow, and passes the minus ColorChanger to the
 * ColorChangerManager's updateDisabled.
 */
using UnityEngine;

public class TutorialController02 : MonoBehaviour
{
	[SerializeField] private GameObject explanationPanel = null;
	[SerializeField] private GameObject layer1Text = null;
	[SerializeField] private GameObject layer2Text = null;
	[SerializeField] private GameObject layer3Text = null;
	[SerializeField] private GameObject minusColorChanger = null;
	[SerializeField] private GameObject goal = null;
	[SerializeField] private GameObject goalGlow = null;
	[SerializeField] private GameObject descriptionColorChanger = null;
	[SerializeField] private GameObject lineRight = null;
	[SerializeField] private GameObject lineLeft = null;

	/// <summary>
	/// Only increases, so each tutorial step runs once.
	/// </summary>
	private int count = 0;

	void Start()
	{
		this.explanationPanel.SetActive (true);
		this.layer1Text.SetActive (true);
		this.layer2Text.SetActive (false);
		this.layer3Text.SetActive (false);
		this.lineLeft.SetActive (false);
		this.lineRight.SetActive(true);
		this.descriptionColorChanger.SetActive(true);
		Object.FindObjectOfType<ColorChangerManager>().updateDisabled(
			this.minusColorChanger.GetComponent<ColorChanger>());
		this.goal.GetComponent<SpriteRenderer> ().enabled = false;
		this.goalGlow.SetActive (false);
	}

	void OnTriggerEnter2D(Collider2D fishCollider)
	{
		if (fishCollider.gameObject.tag != "Player") {
			return;
		}
		this.count++;
		if (this.count == 1) {
			Layer2Movement ();
		} else if (this.count == 2) {
			Layer3Movement ();
		} else if (this.count >= 3) {
			this.lineLeft.SetActive(false);
			this.lineRight.SetActive(false);
		}
	}

	void Layer2Movement()
	{
		this.layer1Text.SetActive (false);
		this.layer2Text.SetActive (true);
		this.lineLeft.SetActive (true);
		this.lineRight.SetActive (false);
	}

	void Layer3Movement()
	{
		this.layer2Text.SetActive (false);
		this.layer3Text.SetActive (true);
		this.lineLeft.SetActive (false);
		this.lineRight.SetActive (true);
		SpriteRenderer goalRenderer = this.goal.GetComponent<SpriteRenderer>();
		goalRenderer.enabled = true;
		// Alpha is set to 1 so the goal shows fully opaque whatever color it held.
		goalRenderer.color = new Color (goalRenderer.color.r, goalRenderer.color.g, goalRenderer.color.b, 1.0f);
		this.goalGlow.SetActive (true);
		if (this.descriptionColorChanger != null) {
			this.descriptionColorChanger.SetActive (false);
		}
	}
}
