using UnityEngine;

/// <summary>
/// The colours of the two inks, "red" and "black", from step 0 (no ink) to step 4 (darkest).
/// </summary>
public class ColorManager
{
	private static ColorManager instance;
	public static ColorManager getInstance {
		get {
			if (instance == null) {
				instance = new ColorManager ();
			}
			return instance;
		}
	}

	private Color[] red = {
		new Color (1.0f, 1.0f, 1.0f),
		new Color (1.0f, 0.75f, 0.7f),
		new Color (1.0f, 0.5f, 0.4f),
		new Color (0.9f, 0.25f, 0.15f),
		new Color (0.75f, 0.05f, 0.0f)
	};
	private Color[] black = {
		new Color (1.0f, 1.0f, 1.0f),
		new Color (0.75f, 0.75f, 0.75f),
		new Color (0.5f, 0.5f, 0.5f),
		new Color (0.25f, 0.25f, 0.25f),
		new Color (0.05f, 0.05f, 0.05f)
	};

	public Color getColor(string color, int step)
	{
		return color == "red" ? red [step] : black [step];
	}
}
