/*
 * Toggles a goal between glow and idle animator states.
 */
using UnityEngine;

public class GoalGlowEffect : MonoBehaviour {
	
	private Animator goalEffect;
	private int effectHash;
	private bool isGlow = false;

	// Use this for initialization
	void Awake () {
		goalEffect = GetComponent<Animator>();
		effectHash = Animator.StringToHash("Base Layer.GoalGlowEffect");
	}

	public void SetAnimationTrigger(){
		// The direction is chosen from the animator's current state, not from isGlow; isGlow only
		// records which trigger was sent.
		if(goalEffect.GetCurrentAnimatorStateInfo(0).nameHash == effectHash){
			goalEffect.SetTrigger("Idle");
			isGlow = false;
		} else {
			goalEffect.SetTrigger("Glow");
			isGlow = true;
		}
	}

	public void ChangeGlow(bool colorIsSame){
		// Toggles only when the request disagrees with isGlow, so repeated calls with the same
		// value do nothing.
		if(colorIsSame && !isGlow) { //change to glow state
			SetAnimationTrigger();
		} else if(!colorIsSame && isGlow) {
			SetAnimationTrigger();
		}
	}
}
