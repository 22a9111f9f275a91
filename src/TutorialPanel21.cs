/*
 * Forwards StartGame to the TutorialController21 on the controller object.
 */
using UnityEngine;

public class TutorialPanel21 : MonoBehaviour
{
	[SerializeField] private GameObject controller;

	public void StartGame()
	{
		this.controller.GetComponent<TutorialController21> ().StartGame ();
	}
}
