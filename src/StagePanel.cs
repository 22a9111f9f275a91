/*
 * Lets the player spin this object around z by dragging. Each drag frame turns it by a fifth of
 * the vertical mouse movement since the last frame, reversed when isReverse is set.
 */
using UnityEngine;

public class StagePanel : MonoBehaviour
{
	public bool isReverse = false;
	private Vector3 lastMousePos;

	void OnMouseDown()
	{
		this.lastMousePos = Input.mousePosition;
	}

	void OnMouseDrag()
	{
		Vector3 disFMouse = Input.mousePosition - lastMousePos;
		disFMouse.y /= 5.0f;
		this.lastMousePos = Input.mousePosition;
		
		if (!this.isReverse) {
			this.transform.Rotate(new Vector3(0, 0, disFMouse.y));
		} else {
			this.transform.Rotate(new Vector3(0, 0, -disFMouse.y));
		}
	}
}
