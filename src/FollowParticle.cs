using UnityEngine;

public class FollowParticle : MonoBehaviour {
	
	private ParticleSystem followParticle;

	// Use this for initialization
	void Start () {
		followParticle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Replaces the whole start colour, alpha included. Only newly emitted particles take it.
	/// </summary>
	public void ChangeStartingColor(Color newColor){
		followParticle.startColor = newColor;
	}
}
