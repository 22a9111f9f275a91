using UnityEngine;

public class InkDropAnimation : MonoBehaviour {

	private Animator inkdropAnimator;

	// Use this for initialization
	void Start () {
		inkdropAnimator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		// Keys B, G and R fire "DestroyLineBlack", "DestroyLineGray" and "DestroyLineRed"
		// directly.
		if(Input.GetKeyDown(KeyCode.B)){
			FireInkDropAnimation("Black");
		} else if(Input.GetKeyDown(KeyCode.G)){
			FireInkDropAnimation("Gray");
		} else if(Input.GetKeyDown(KeyCode.R)){
			FireInkDropAnimation("Red");
		}
	}

	public void FireInkDropAnimation(string colorType){
		// The trigger name is "DestroyLine" plus colorType, so colorType must match a trigger in
		// the controller.
		inkdropAnimator.SetTrigger("DestroyLine" + colorType);
	}

	public void FireInkDropAnimation(string colorType, Vector3 worldPos) {
		// Converts the world point into the parent's local space, so the drop lands where the
		// click hit.
		Vector3 posInChild = transform.parent.InverseTransformPoint(worldPos);

		//this is how u get the mouse click position as a local position on the object it was clicked on
		transform.localPosition = new Vector3(posInChild.x, posInChild.y, transform.position.z);
		inkdropAnimator.SetTrigger("DestroyLine" + colorType);
	}
}
