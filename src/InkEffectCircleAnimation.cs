using UnityEngine;

public class InkEffectCircleAnimation : MonoBehaviour {

	private Animator inkCircleAnimationState;

	// Use this for initialization
	void Start () {
		inkCircleAnimationState = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//fade in, fade out two status
	public void ToggleDisplayInkCircle(string fadeType){
		FadeOutParticleEffect effect = transform.FindChild("Effect").gameObject.GetComponent<FadeOutParticleEffect>();

		if(fadeType == "show"){
			inkCircleAnimationState.SetTrigger("Show");
			effect.ResetFadeOutParam();
		} else {
			inkCircleAnimationState.SetTrigger("Hide");
			effect.FadeOutLifeTime();
		}
	}
}
