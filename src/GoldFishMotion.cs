/*
 * Drives the fish's animator and colors. Triggers from UpdateSkeletonMotion that fire outside the
 * straight states start a blend parameter, which Update ramps from 0 up to blendSpeedLimit.
 * SwitchAnimationBaseState moves between the normal and glow layers and sets the current blend
 * straight to its limit. UpdateColors picks a body color from the red or black table by step and
 * passes it, in a fixed order, to the body materials, the follow particle and the ink water
 * particle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldFishMotion : MonoBehaviour {

	[SerializeField] private Color[] redColors;
	[SerializeField] private Color[] blackColors;
	[SerializeField] private Color[] redInkDropColors;
	[SerializeField] private Color[] blackInkDropColors;
	[SerializeField] private Color whiteBodyParticleColor;
	[SerializeField] private List<GameObject> bodyMaterials;

	[Range(0, 1)][SerializeField] private float followParticleAlpha = 0.25f;

	/// <summary>
	/// 0 means the normal state and any other value means glow; it picks the Glow suffix in
	/// _ChangeState.
	/// </summary>
	private int animationGlowingState;
	private int straightAnimationHash;
	private int straightGlowAnimationHash;
	private int jiggleAnimationHash;
	private int jiggleGlowAnimationHash;
	private int colorStep;
	private float blendSpeedLimit = 1f;
	private float blendSpeed;
	private Color characterNewColor;
	private Color particleColor;
	private string currentAnimationBaseName;
	/// <summary>
	/// Any value other than "red" selects the black tables.
	/// </summary>
	private string currentColor = "red";
	private string currentBlendAnimatioName;
	private Animator playerAnimationState;
	private bool changingBlend;
	private ParticleSystem followParticle;
	private ParticleSystem inkWaterParticle;

	public float SetBlendLimit {
		set {blendSpeedLimit = value; }
	}
	
	// Use this for initialization
	void Start () {
		straightAnimationHash = Animator.StringToHash("Base Layer.NormalState.straight");
		straightGlowAnimationHash = Animator.StringToHash("Base Layer.GlowState.straight");
	}

	void OnEnable() {
		playerAnimationState = GetComponent<Animator>();
		followParticle = GetComponent<ParticleSystem>();
		inkWaterParticle = transform.FindChild("InkWaterParticle").gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(changingBlend && blendSpeed < blendSpeedLimit) {
			blendSpeed += Time.deltaTime;
			_ChangeBlend();	
		} else {
			changingBlend = false;
		}
	}

	public void UpdateSkeletonMotion(string stateParametaerName){
		_ChangeState(stateParametaerName);
	}

	public void SwitchAnimationBaseState(int switchNum){
		string blendName = switchNum == 0 ? "Blend" : "GlowBlend";
		animationGlowingState = switchNum;
		playerAnimationState.SetInteger("SwitchState", switchNum);
		if(currentAnimationBaseName != null) {
			// With base name Swim and switchNum 1, the parameter SwimGlowBlend is set to the
			// limit, so the new layer starts fully blended.
			playerAnimationState.SetFloat(currentAnimationBaseName + blendName, blendSpeedLimit);
		}
	}

	public void UpdateHeadDirection(float rotateZ, float time = 0.4f){
		 iTween.RotateTo(
			gameObject, iTween.Hash(
				"name", "headRotate",
				"isLocal", true,
				"z", rotateZ, 
				"time", time
			)
		);
	}

	/// <summary>
	/// step must be a valid index into redColors or blackColors, and while below 3 also into the
	/// ink drop tables.
	/// </summary>
	public void UpdateColors(int step){
		characterNewColor = currentColor == "red" ? redColors[step] : blackColors[step];
		colorStep = step;
		_ChangeBodyColor();
		_ChangeParticleColor();
		_ChangeFollowColor();
		_ChangeInkWaterColor();
	}

	public void UpdateColors(string color, int step) {
		currentColor = color;
		characterNewColor = currentColor == "red" ? redColors[step] : blackColors[step];
		colorStep = step;
		_ChangeBodyColor ();
		_ChangeParticleColor ();
		_ChangeFollowColor ();
		_ChangeInkWaterColor ();
	}

	private void _ChangeState(string name) {
		AnimatorStateInfo animatorInfo = playerAnimationState.GetCurrentAnimatorStateInfo(0);
		playerAnimationState.SetTrigger(name);
		// From a straight state the blend is left alone; otherwise a new ramp starts at 0, so
		// trigger Turn in the glow state ramps TurnGlowBlend to 1 over about a second at the
		// default limit.
		if(animatorInfo.nameHash != straightAnimationHash
		   && animatorInfo.nameHash != straightGlowAnimationHash) {
			//reset blend speed
			blendSpeed = 0;
			currentAnimationBaseName = name;
			currentBlendAnimatioName = animationGlowingState == 0 ? name : name + "Glow";
			changingBlend = true;

		}
	}

	private void _ChangeBlend() {
		playerAnimationState.SetFloat(currentBlendAnimatioName + "Blend", blendSpeed);
	}

	private void _ChangeBodyColor() {
		foreach (GameObject b in bodyMaterials) {
			iTween.ColorTo(b.gameObject, characterNewColor, 1f); 
		}
	}

	private void _ChangeParticleColor() {
		if(colorStep < 2) {
			// Steps 0 and 1 use a fixed gray, and later steps reuse the body color; either way
			// alpha becomes followParticleAlpha.
			particleColor = new Color(98 / 255f, 98 / 255f, 98 / 255f, followParticleAlpha);
		} else {
			particleColor = characterNewColor;
		}
		particleColor.a = followParticleAlpha;
	}

	private void _ChangeFollowColor() {
		followParticle.startColor = particleColor;
	}

	private void _ChangeInkWaterColor() {
		if(colorStep < 3) {
			inkWaterParticle.startColor = currentColor == "red" ? redInkDropColors[colorStep] : blackInkDropColors[colorStep]; 
		} else  {
			// This changes the shared particleColor, which is why _ChangeFollowColor has to run
			// before this method.
			particleColor.a = 0.05f;
			inkWaterParticle.startColor = particleColor;
		}
		//Restar Particle Effect
		inkWaterParticle.Clear();
		inkWaterParticle.Play();
	}
}
