using UnityEngine;

/// <summary>
/// The clear screen's share button: hands the clear message to the device's share sheet.
/// </summary>
public class ShareBtn : MonoBehaviour
{
	private string clearMessage;

	public void SetClearMessage(int level, int type)
	{
		this.clearMessage = string.Format (Localization.LocalizeLanguage.Get ("clear_message"), level);
	}

	public void OnClick()
	{
		ShareSheet.Share (this.clearMessage);
	}
}
