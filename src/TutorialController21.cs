/*
 * Shows the description panel and blocks touch on the first Colorball found until StartGame hides
 * the panel and re-enables touch.
 */
using UnityEngine;

public class TutorialController21 : MonoBehaviour
{
	[SerializeField] private GameObject descriptionPanel = null;

	void Start()
	{
		this.descriptionPanel.SetActive (true);
		Object.FindObjectOfType<Colorball> ().disableTouch();
	}

	public void StartGame()
	{
		this.descriptionPanel.SetActive (false);
		Object.FindObjectOfType<Colorball> ().enableTouch ();
	}
}
