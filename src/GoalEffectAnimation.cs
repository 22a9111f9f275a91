using UnityEngine;

public class GoalEffectAnimation : MonoBehaviour {

	private Animator goalEffectAnimationState;

	// Use this for initialization
	void Start () {
		goalEffectAnimationState = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetGoalEffect(int type){
		// Sets the "SetGoalEffect" integer; what each value plays is defined in the Animator
		// controller.
		goalEffectAnimationState.SetInteger("SetGoalEffect", type);
	}
}
