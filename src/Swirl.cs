/*
 * Carries a fish to another track. shrink saves the fish's scale, hides its ink particle and
 * tweens the swirl down to 20 percent over shrinkTime seconds. When that tween completes, Transfer
 * reparents the fish onto transferDist, places it, restores the swirl's size and re-enables touch.
 * When both layers are set, the destination layer moves to x 0 and the current one is parked
 * off-screen.
 */
using UnityEngine;

public class Swirl : MonoBehaviour
{
	public GameObject transferDist;
	public GameObject currentLayer;
	public GameObject distLayer;
	[SerializeField] private float shrinkTime = 4.0f;
	[SerializeField] private Vector2 initialPos = new Vector2 (15.2f, -1.4f);
	[SerializeField] private Vector2 cameraPos = Vector2.zero;
	private Vector3 fishScale;
	private Vector3 otherLayerPos;
	private float originalScale;

	void Start()
	{
		this.originalScale = this.transform.localScale.x;
		// World x two screen widths to the right, where the current layer is parked after a
		// transfer.
		this.otherLayerPos = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width * 2.0f, 0, 0));
		// If no cameraPos is set and the swirl lies beyond the first screen, the camera target
		// becomes the swirl's x, capped at the camera's maximum.
		if (this.cameraPos == Vector2.zero) {
			Vector3 cameraMaxPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0));
			if (this.transform.position.x > cameraMaxPos.x) {
				this.cameraPos.x = Mathf.Min (this.transform.position.x, Camera.main.GetComponent<SmoothCamera2D> ().GetXMaxPos ());
			}
		}
	}

	public void shrink(GameObject fish)
	{
		this.fishScale = fish.transform.localScale;
		fish.transform.FindChild ("InkWaterParticle").gameObject.SetActive (false);

		iTween.ValueTo (gameObject, iTween.Hash(
			"name", "swirlShrink",
			"from", originalScale,
			"to", originalScale * 0.2f,
			"time", shrinkTime,
			"onupdate", "ScaleUpdate",
			"oncomplete", "Transfer",
			"oncompleteparams", fish,
			"easetype", iTween.EaseType.linear));
	}

	private void ScaleUpdate (float f)
	{
		transform.localScale = new Vector3(f, f, transform.localScale.z);
	}

	private void Transfer (GameObject fish)
	{
		fish.transform.parent = transferDist.transform;
		fish.transform.localScale = this.fishScale;

		if (this.transferDist.GetComponent<TrackCenter> ().isClockWise) {
			fish.transform.localEulerAngles = new Vector3(0, 0, 180.0f);
		} else {
			fish.transform.localEulerAngles = Vector3.zero;
		}

		float fishDist = fish.GetComponent<Colorball> ()
			.GetCorrectDisFromCenter(transferDist.GetComponent<CircleCollider2D>().radius);		
		// Scales initialPos to length fishDist while keeping its direction. The default (15.2,
		// -1.4) is about 15.26 long, so fishDist 7.63 places the fish near (7.6, -0.7).
		Vector2 temp = initialPos * fishDist / initialPos.magnitude;
		fish.transform.localPosition = new Vector3 (temp.x, temp.y,
		                                            fish.transform.localPosition.z);

		transform.localScale = new Vector3(this.originalScale, this.originalScale,
		                                   transform.localScale.z);

		if (this.currentLayer != null && this.distLayer != null) {
			MoveDistLayer ();
		}

		fish.GetComponent<Colorball> ().enableTouch();

		fish.transform.FindChild("InkWaterParticle").gameObject.SetActive (true);

		fish.GetComponent<Colorball> ().ChangeCameraPos(this.transferDist);
	}

	private void MoveDistLayer ()
	{
		distLayer.transform.position = new Vector3 (0, 0, distLayer.transform.position.z);
		currentLayer.transform.position = new Vector3 (this.otherLayerPos.x, 0, currentLayer.transform.position.z);
	}

	public Vector2 GetCameraPos ()
	{
		return this.cameraPos;
	}
}
