using UnityEngine;

/// <summary>
/// Keeps the stage's colour changers in step: the one last passed is used until another is passed.
/// </summary>
public class ColorChangerManager : MonoBehaviour
{
	public void updateDisabled(ColorChanger used)
	{
		foreach (ColorChanger c in FindObjectsOfType<ColorChanger> ()) {
			c.SetAble (c != used);
		}
	}

	public void ChangeAllChargerColor(string color)
	{
		foreach (ColorChanger c in FindObjectsOfType<ColorChanger> ()) {
			if (c.type == 1) {
				c.SetColor (color);
			}
		}
	}

	public void ChangeAllSuperChangerColor(string color)
	{
		foreach (ColorChangerSuper c in FindObjectsOfType<ColorChangerSuper> ()) {
			c.SetEnabledColor (color);
		}
	}
}
