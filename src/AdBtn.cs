using UnityEngine;

/// <summary>
/// An ad screen button: plays a video ad and rewards the fish with a random colour step (reward 1)
/// or a random track (reward 2), then closes the ad screen.
/// </summary>
public class AdBtn : MonoBehaviour
{
	[SerializeField] private int reward = 1;
	// Shows allowed per stage play; 0 means no limit.
	[SerializeField] private int limit = 0;
	private int showedTimes = 0;

	public void ResetShowedTimes()
	{
		this.showedTimes = 0;
	}

	public void OnClick()
	{
		if (this.limit > 0 && this.showedTimes >= this.limit) {
			return;
		}
		AudioListener.pause = true;
		ADCAdManager.Instance.PlayVideoAd (OnAdFinished);
	}

	private void OnAdFinished()
	{
		Colorball fish = FindObjectOfType<Colorball> ();
		if (this.reward == 1) {
			fish.ChangeStepRandom ();
		} else {
			fish.ChangePosRandom ();
		}
		this.showedTimes++;
		FindObjectOfType<StageManager> ().ShowAdUI (false);
	}
}
