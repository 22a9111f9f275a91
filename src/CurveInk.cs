/*
 * Places ink trails around a circle and fades them in or out together with a child particle effect
 * named Effect. Awake gives each trail's CurveInkTrail the serialized radius, alpha limits and
 * color, indexes it by object name and hides it by zeroing its CurveTrail alpha. Start tweens
 * every trail along the arc from startDegree to endDegree in one second while fading it in.
 * SetCurveTrailFader later repeats the fade with "show" or another type and switches the particle
 * animation to match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurveInk : MonoBehaviour {
	// make an array for trail
	// set alpha to 1, and animate each trail from positoin a to b in a specific time.
	// when complete set alpha to 0
	[SerializeField] private float endDegree = 180;
	[SerializeField] private float radius;
	[SerializeField] private float startDegree;
	[SerializeField] private GameObject[] trails;
	[SerializeField] private Color inkColor;
	[Range(0.0f, 1.0f)][SerializeField] private float startAlpha;
	[Range(0.0f, 1.0f)][SerializeField] private float endAlpha;

	private ParticleSystem dropParticleEffect;
	/// <summary>
	/// Keyed by trail object name, so trail names must be unique; Dictionary.Add throws on a
	/// duplicate.
	/// </summary>
	private Dictionary<string, CurveInkTrail> curveInkTrails;
	/// <summary>
	/// ChangeAlpha reads this only when its wait ends, so a later SetCurveTrailFader call changes
	/// the direction of fades that are still waiting.
	/// </summary>
	private string fadeType;
	private float fadeWaitingTime;
	private Animator effectAnimationState;
	
	void Awake () {
		dropParticleEffect = transform.FindChild("Effect").gameObject.GetComponent<ParticleSystem>();
		effectAnimationState = GetComponent<Animator>();

		curveInkTrails = new Dictionary<string, CurveInkTrail>();
		for (int i = 0; i < trails.Length; ++i) {
			GameObject trailObj = trails[i];
			CurveInkTrail tr = trailObj.GetComponent<CurveInkTrail>();
			tr.SetStartAlpha = startAlpha;
			tr.SetEndAlpha = endAlpha;
			tr.SetStartColor = inkColor;
			tr.SetEndColor = inkColor;
			tr.SetRadius = radius;

			curveInkTrails.Add(trailObj.name, trailObj.GetComponent<CurveInkTrail>());
			SetTrailColor(trailObj);
		}
		//set particle effect"s color
		SetEffecfColor();
		
	}

	// Use this for initialization
	void Start () {
		fadeType = "show";
		foreach (GameObject TrailObject in trails) {
			// iTween sends each value to DrawCurveTrail on the trail's own CurveInkTrail; with
			// startDegree 0 and endDegree 180 a trail sweeps a half circle in one second.
			iTween.ValueTo(TrailObject.gameObject, iTween.Hash("from", startDegree, "to", endDegree, "time", 1f, "easetype", iTween.EaseType.linear, "onupdate", "DrawCurveTrail"));				
			FadeCurveTrail(TrailObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator ChangeAlpha(string key){
		yield return new WaitForSeconds(fadeWaitingTime);
		curveInkTrails[key].ToggleTrailAlpha(fadeType);
	}

	public void SetCurveTrailFader(string type){
		fadeType = type;
		ToggleParticleAnimation();
		foreach (GameObject TrailObject in trails) {
			FadeCurveTrail(TrailObject);
		}
	}

	public void DisableParticles(){
		effectAnimationState.ResetTrigger("Hide");
	}

	void SetTrailColor(GameObject trail){
		CurveTrail ct = trail.GetComponent<CurveTrail>();
		ct.StartColor = new Color(inkColor.r, inkColor.g, inkColor.b, 0);
		ct.EndColor = new Color(inkColor.r, inkColor.g, inkColor.b, 0);
	}

	void SetEffecfColor(){
		// Only RGB comes from inkColor; the effect's own start alpha is kept.
		dropParticleEffect.startColor = new Color(inkColor.r, inkColor.g, inkColor.b, dropParticleEffect.startColor.a);
	}

	void FadeCurveTrail(GameObject trail){
		string name = trail.name;
		//if the parent object contained LineRender component, refresh lineRender's color, 
		//otherwise change the countdown time, and refresh trailRenderer's color
		fadeWaitingTime = trail.GetComponent<LineRenderer>() == null ? 1.2f : 0.1f;
		StartCoroutine("ChangeAlpha", name);
	}

	void ToggleParticleAnimation(){
		FadeOutParticleEffect _foe = transform.FindChild("Effect").gameObject.GetComponent<FadeOutParticleEffect>();
		if(fadeType == "show"){
			effectAnimationState.SetTrigger("Show");
			_foe.ResetFadeOutParam();
		} else {
			effectAnimationState.SetTrigger("Hide");
			_foe.FadeOutLifeTime();
		}
	}
}
