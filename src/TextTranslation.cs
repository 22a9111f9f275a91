/*
 * Fills a UI Text with the localized string for textKey and then adjusts it by system language.
 * Japanese is left as is. Chinese may get the custom color and cnFont. Every other language may
 * get latinFontSize (only when positive) and the custom color.
 */
using UnityEngine;

public class TextTranslation : MonoBehaviour
{
	[SerializeField] private string textKey;
	[SerializeField] private int latinFontSize;
	[SerializeField] private bool differentColorIsUsed;
	[SerializeField] private Font cnFont;
	private UnityEngine.UI.Text text;
	[SerializeField] private Color color = Color.black;

	void Start()
	{
		this.text = GetComponent<UnityEngine.UI.Text>();
		if (this.text == null) {
			return;
		}

		this.text.text = Localization.LocalizeLanguage.Get(this.textKey);

		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			break;
		case SystemLanguage.Chinese:
			if (this.differentColorIsUsed) {
				this.text.color = this.color;
			}
			if (this.cnFont != null) {
				this.text.font = this.cnFont;
			}
			break;
		case SystemLanguage.English:
		default:
			if (this.latinFontSize > 0) {
				this.text.fontSize = this.latinFontSize;
			}
			if (this.differentColorIsUsed) {
				this.text.color = this.color;
			}
			break;
		}
	}
}
