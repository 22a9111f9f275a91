using UnityEngine;

/// <summary>
/// Gives a fish without colour its enabled colour; a fish with colour bounces off it as off a wall.
/// </summary>
public class ColorChangerSuper : MonoBehaviour
{
	private const int DISPLAY_STEP = 4;

	[SerializeField] private string enabledColor = "red";

	public string getEnabledColor()
	{
		return this.enabledColor;
	}

	public string getNextColor()
	{
		return this.enabledColor == "red" ? "black" : "red";
	}

	public void PassEffect()
	{
		audio.Play ();
	}

	public void SetEnabledColor(string color)
	{
		this.enabledColor = color;
		GetComponent<SpriteRenderer> ().color = ColorManager.getInstance.getColor (color, DISPLAY_STEP);
	}
}
