using UnityEngine;

/// <summary>
/// An ink line the fish flies through: type 1 adds a step of its colour, -1 removes one. The
/// stage's ColorChangerManager decides whether it is able; its ink shows only while it is.
/// </summary>
public class ColorChanger : MonoBehaviour
{
	private const int DISPLAY_STEP = 4;

	public int type = 1;
	public string color = "red";
	[SerializeField] private bool isStraightLine = false;
	[SerializeField] private bool isDisposable = false;
	private bool able = true;

	public string getColor()
	{
		return this.color;
	}

	public int getType()
	{
		return this.type;
	}

	public bool isAble()
	{
		return this.able;
	}

	public bool IsStraightLine()
	{
		return this.isStraightLine;
	}

	public bool IsDisposable()
	{
		return this.isDisposable;
	}

	public void PassEffect()
	{
		if (audio != null) {
			audio.Play ();
		}
	}

	public void DestroySelf()
	{
		Destroy (gameObject);
	}

	public void SetAble(bool flag)
	{
		if (this.able == flag) {
			return;
		}
		this.able = flag;
		string fadeType = flag ? "show" : "hide";
		foreach (CurveInk ink in GetComponentsInChildren<CurveInk> (true)) {
			ink.SetCurveTrailFader (fadeType);
		}
		foreach (InkEffectCircleAnimation circle in GetComponentsInChildren<InkEffectCircleAnimation> (true)) {
			circle.ToggleDisplayInkCircle (fadeType);
		}
		foreach (InkEffectAnimation effect in GetComponentsInChildren<InkEffectAnimation> (true)) {
			if (flag) {
				effect.FadeInAnimation ();
			} else {
				effect.FadeoutAnimation ();
			}
		}
	}

	public void SetColor(string newColor)
	{
		this.color = newColor;
		GetComponent<SpriteRenderer> ().color = ColorManager.getInstance.getColor (newColor, DISPLAY_STEP);
	}
}
