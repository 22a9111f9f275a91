/*
 * Spins the object endlessly around z with iTween at rotateSpeed, in the negative direction when
 * isClockWise is set.
 */
using UnityEngine;

public class TrackCenterOnlyRotate : MonoBehaviour
{
	[SerializeField] private float rotateSpeed;
	[SerializeField] private bool isClockWise;

	void Start()
	{
		if (!isClockWise){
			iTween.RotateBy (gameObject, iTween.Hash("z",2 , "speed", rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
		else{
			iTween.RotateBy (gameObject, iTween.Hash("z",-2, "speed", rotateSpeed, "easeType", "linear", "loopType", "loop"));
		}
	}
}
