/*
 * Holds one trail's settings as given by CurveInk and applies two iTween-driven updates: a
 * position on a circle and a pair of clamped alphas.
 */
using UnityEngine;

public class CurveInkTrail : MonoBehaviour
{
	private float radius;
	private float startAlphaLimit;
	private float endAlphaLimit;
	private float currentStartAlpha;
	private float currentEndAlpha;
	private LineRenderer lineRenderer;
	private Color startColor;
	private Color endColor;

	public float SetStartAlpha {
		set { startAlphaLimit = value; }
	}

	public float SetEndAlpha {
		set { endAlphaLimit = value; }
	}

	public Color SetStartColor {
		set { startColor = value; }
	}

	public Color SetEndColor {
		set { endColor = value; }
	}

	public float SetRadius {
		set { radius = value; }
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ToggleTrailAlpha(string toggleType){
		// Cached here because ChangeTrailAlpha uses it to choose between LineRenderer and
		// CurveTrail, so this method must run before any alpha update.
		lineRenderer = GetComponent<LineRenderer>();
		float fromValue = 0, toValue = 0;
		if(toggleType.Equals("show")){
			toValue = 1f;
		} else {
			fromValue = 1f;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", fromValue, "to", toValue, "time", 1f, "onupdate", "ChangeTrailAlpha"));
	
	}

	void ChangeTrailAlpha(float value){
		// Each end's alpha follows the tween but never exceeds its limit; with a limit of 0.6, a
		// tween value of 0.8 gives 0.6.
		currentStartAlpha = value < startAlphaLimit ? value : startAlphaLimit;
		currentEndAlpha = value < endAlphaLimit ? value : endAlphaLimit;
		startColor.a = currentStartAlpha;
		endColor.a = currentEndAlpha;
		if(lineRenderer != null) {
			lineRenderer.SetColors(startColor, endColor);
		} else {
			CurveTrail curveTrail = GetComponent<CurveTrail>();
			curveTrail.StartColor = startColor;
			curveTrail.EndColor = endColor;
		}
	}

	void DrawCurveTrail(float changeValue){
		// Converts an angle in degrees to a point on a circle in local XY; radius 2 at 90 degrees
		// gives (0, 2, 0).
		float x = radius * Mathf.Cos(changeValue * Mathf.Deg2Rad);
		float y = radius * Mathf.Sin(changeValue * Mathf.Deg2Rad);
		transform.localPosition = new Vector3(x, y, 0f);
	}
}
