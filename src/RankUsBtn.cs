using UnityEngine;

/// <summary>
/// Opens the store's review page of the build the game is (WFS or GREE).
/// </summary>
public class RankUsBtn : MonoBehaviour
{
	[SerializeField] private string wfsReviewLink;
	[SerializeField] private string greeReviewLink;
	private string reviewLink;

	public void SetReviewLink(bool isWFS)
	{
		this.reviewLink = isWFS ? this.wfsReviewLink : this.greeReviewLink;
	}

	public void OnClick()
	{
		Application.OpenURL (this.reviewLink);
	}
}
