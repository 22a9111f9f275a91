using UnityEngine;

/// <summary>
/// Holds only a serialized colour; it has no behaviour of its own.
/// </summary>
public class InkDropParticle : MonoBehaviour {
	[SerializeField] Color whiteBodyParticle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
