/*
 * A rotating track: Start spins it forever with iTween, in the negative z direction when
 * clockwise, and stores a camera x clamped between 0 and the camera's maximum. StartDisappearing
 * runs Disappear only once. That coroutine starts the sibling Timer's fade, waits disappearTime,
 * ejects any Colorball still on the track and deactivates the parent.
 */
using UnityEngine;
using System.Collections;

public class TrackCenter : MonoBehaviour
{
	public float rotateSpeed;
	public bool isClockWise;
	public float disappearTime;
	private bool isDisappearing = false;
	[SerializeField] private bool isSwirl = false;
	private float cameraPosX;

	void Start()
	{
		if (!isClockWise){
			iTween.RotateBy (gameObject, iTween.Hash("z",2 ,"speed",rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
		else{
			iTween.RotateBy (gameObject, iTween.Hash("z",-2, "speed",rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
		this.cameraPosX = Mathf.Min (this.transform.position.x,
		                             Camera.main.GetComponent<SmoothCamera2D>().GetXMaxPos());
		this.cameraPosX = Mathf.Max (0, this.cameraPosX);
	}
	
	IEnumerator Disappear()
	{
		this.transform.parent.GetComponentInChildren<Timer>().Disappear(disappearTime);
		yield return new WaitForSeconds(disappearTime);
		Colorball c = GetComponentInChildren<Colorball>();
		if(c != null) {
			c.EscapeFromCenter();
		}
		this.transform.parent.gameObject.SetActive(false);
	}

	public bool WillDisappear()
	{
		// A positive disappearTime marks a track that vanishes; 0 means it stays.
		return this.disappearTime > 0;
	}

	public void StartDisappearing()
	{
		if(!isDisappearing) {
			this.isDisappearing = true;
			StartCoroutine("Disappear");
		}
	}

	public bool IsSwirl()
	{
		return this.isSwirl;
	}

	public float GetCameraPosX()
	{
		return this.cameraPosX;
	}
}
