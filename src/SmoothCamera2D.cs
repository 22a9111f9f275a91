using UnityEngine;

/// <summary>
/// Keeps a wide stage in view: follows the flying fish along x between 0 and the max x, and at the
/// start pans over the map and back before the fish may be launched.
/// </summary>
public class SmoothCamera2D : MonoBehaviour
{
	[SerializeField] private float followSpeed = 5.0f;
	[SerializeField] private float mapShowingTime = 4.0f;
	private Transform target;
	private bool isFollowing = false;
	private bool isShowingMap = false;
	private float mapTime;
	private float xMaxPos;

	void Update()
	{
		if (this.isShowingMap) {
			this.mapTime += Time.deltaTime;
			if (this.mapTime >= this.mapShowingTime) {
				EndMapShowing ();
				return;
			}
			// Out to the max x in the first half, back to 0 in the second.
			float half = this.mapShowingTime / 2;
			SetX (this.xMaxPos * (1 - Mathf.Abs (this.mapTime - half) / half));
		} else if (this.isFollowing && this.target != null) {
			float x = Mathf.Clamp (this.target.position.x, 0, this.xMaxPos);
			SetX (Mathf.Lerp (transform.position.x, x, this.followSpeed * Time.deltaTime));
		}
	}

	public void SetFollowTarget(Transform t)
	{
		this.target = t;
	}

	public void SetFollowing(bool flag)
	{
		this.isFollowing = flag;
	}

	public void SetXMaxPos(float x)
	{
		this.xMaxPos = x;
	}

	public float GetXMaxPos()
	{
		return this.xMaxPos;
	}

	public void ShowMap()
	{
		this.target.GetComponent<Colorball> ().disableTouch ();
		this.mapTime = 0;
		this.isShowingMap = true;
	}

	public bool IsShowingMap()
	{
		return this.isShowingMap;
	}

	public void InterruptMapShowing()
	{
		EndMapShowing ();
	}

	public void Reset()
	{
		SetX (0);
		this.target = null;
		this.isFollowing = false;
		this.isShowingMap = false;
	}

	private void EndMapShowing()
	{
		this.isShowingMap = false;
		SetX (0);
		this.target.GetComponent<Colorball> ().EnableTouchAfterShowingMap ();
	}

	private void SetX(float x)
	{
		transform.position = new Vector3 (x, transform.position.y, transform.position.z);
	}
}
