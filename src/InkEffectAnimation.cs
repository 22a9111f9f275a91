/*
 * Shows and hides an ink effect object, driving its animator and the FadeOutParticleEffect
 * components on the children Effect and Effect/Ripple.
 */
using UnityEngine;

public class InkEffectAnimation : MonoBehaviour {

	private Animator fadeoutAnimationState;

	void Start () {
		fadeoutAnimationState = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void FadeInAnimation(){
		// Resets before activating, so the object returns in its start state with particle
		// shrinking switched off.
		ResetParticles();
		gameObject.SetActive(true);
	}

	public void FadeoutAnimation(){
		FadeOutParticleEffect inkDropEffect = transform.FindChild("Effect").gameObject.GetComponent<FadeOutParticleEffect>();
		FadeOutParticleEffect inkDropRippleEffect = transform.FindChild("Effect/Ripple").gameObject.GetComponent<FadeOutParticleEffect>();

		fadeoutAnimationState.SetTrigger("FadeOut");
		inkDropEffect.FadeOutLifeTime();
		inkDropRippleEffect.FadeOutLifeTime();
	}

	public void DisableParticles(){
		ResetParticles();
		// Clears a FadeOut trigger that has not been consumed yet, so it cannot fire when the
		// object is shown again.
		fadeoutAnimationState.ResetTrigger("FadeOut");
		gameObject.SetActive(false);
	}

	void ResetParticles(){
		//fade in animation
		FadeOutParticleEffect inkDropEffect = transform.FindChild("Effect").gameObject.GetComponent<FadeOutParticleEffect>();
		FadeOutParticleEffect inkDropRippleEffect = transform.FindChild("Effect/Ripple").gameObject.GetComponent<FadeOutParticleEffect>();
		fadeoutAnimationState.SetTrigger("Reset");
		inkDropEffect.ResetFadeOutParam();
		inkDropRippleEffect.ResetFadeOutParam();
	}
}
