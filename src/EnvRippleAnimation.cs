/*
 * Repeatedly moves a ripple to a random point on screen, plays a ripple animation there and
 * optionally a sound, then waits a random time. The screen rectangle comes from the main camera in
 * OnEnable, and the loop never ends on its own.
 */
using UnityEngine;
using System.Collections;

public class EnvRippleAnimation : MonoBehaviour {

	private Animator rippleAnimationState;
	[SerializeField] private int rippleType;
	[SerializeField] private float timeMin = 4;
	[SerializeField] private float timeMax = 8;
	[SerializeField] private float minY = -100;
	[SerializeField] private float maxY = -100;
	[SerializeField] private bool playAudio = true;

	private Vector3 posLeftDown;
	private Vector3 posRightUp;

	void OnEnable () {
		rippleAnimationState = GetComponent<Animator>();
		posLeftDown = Camera.main.ScreenToWorldPoint(Vector3.zero);
		posRightUp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		// A limit of -50 or less leaves that edge at the screen border; the default -100 turns
		// both limits off, while minY 2 lifts the bottom edge to at least y 2.
		if(minY > -50) posLeftDown.y = Mathf.Max(posLeftDown.y, minY); 
		if(maxY > -50) posRightUp.y = Mathf.Min(posRightUp.y, maxY);

		StartCoroutine("RepeatRandomAnimation");
	}

	public void DoEnvRippleAnimation(int type){
		rippleAnimationState.SetInteger("EnvRipple", type);
	}

	public void ResetEnvRippleAnimation(){
		rippleAnimationState.SetInteger("EnvRipple", 0);
	}

	IEnumerator RepeatRandomAnimation(){
		while(true){
			// find random poisiton of mac screen
			float x = Random.Range(posLeftDown.x, posRightUp.x);
			float y = Random.Range(posLeftDown.y, posRightUp.y);

			transform.position = new Vector3(x, y, transform.position.z);
			//set randon animation
			if(rippleType > 0 && rippleType < 3){
				DoEnvRippleAnimation(rippleType);
			} else {
				// Integer Random.Range excludes its upper bound, so type is 1 or 2, the same range
				// rippleType must fall in to be used directly.
				int type = Random.Range(1, 3); //1, 2
				DoEnvRippleAnimation(type);
			}

			//twait for a while
			if(playAudio){
				audio.Play();
			}
			yield return new WaitForSeconds(Random.Range(timeMin, timeMax));

		}
	}
}
