/*
 * Keeps the object spinning: each frame, if it has no iTween tween, a new endless z rotation
 * starts, so rotation resumes after its tweens are stopped.
 */
using UnityEngine;

public class TrackCenterSimple : MonoBehaviour
{
	public float rotateSpeed;
	public bool isClockWise;

	void Update()
	{
		if (iTween.Count (this.gameObject) < 1) {
			StartRotation ();
		}
	}

	private void StartRotation()
	{
		if (!isClockWise){
			iTween.RotateBy (gameObject, iTween.Hash("z",2 , "speed", rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
		else{
			iTween.RotateBy (gameObject, iTween.Hash("z",-2, "speed", rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
	}
}
