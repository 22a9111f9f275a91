/*
 * Starts a ripple animation or, if the animator is already in the Moire state, continues it.
 */
using UnityEngine;

public class RippleAnimation : MonoBehaviour {

	private Animator rippleAnimationState;
	private int rippleAnimationHash;
	// Use this for initialization
	void OnEnable () {
		rippleAnimationState = GetComponent<Animator>();
		rippleAnimationHash = Animator.StringToHash("Base Layer.Moire");
	}

	public void DoRippleAnimation(){
		if(rippleAnimationState.GetCurrentAnimatorStateInfo(0).nameHash == rippleAnimationHash){
			rippleAnimationState.SetTrigger("Continuum");
		} else {
			rippleAnimationState.SetTrigger("Ripple");
		}
	}

	public void OnDisableAnimator(){
		rippleAnimationState.ResetTrigger("Ripple");
		// The pending Ripple trigger is cleared first so it cannot fire after the reset.
		rippleAnimationState.SetTrigger("Reset");
	}
}
