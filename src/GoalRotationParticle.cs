/*
 * Moves a particle in a widening spiral around its parent's origin for a set number of rounds.
 */
using UnityEngine;

public class GoalRotationParticle : MonoBehaviour {

	GameObject parent;
	[SerializeField] int rounds = 1;
	float radiusX = 0.1f;
	float radiusY = 0.1f;
	float deg; //現在の角度
	bool turnPoint = true;
	int currentRound;
	ParticleSystem particle;
	RectTransform rectTransform;

	void Awake () {
		particle = GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update () {
		if(currentRound < rounds) {
			// The frame that first passes 180 degrees only clears turnPoint and adds no angle;
			// past 360 the angle wraps to 0 and a round is counted.
			if(deg > 180f && turnPoint) {
				turnPoint = false; 
			} else if(deg > 360f) {
				deg = 0f;
				turnPoint = true;
				currentRound++;
			} else {
				radiusX += Time.deltaTime/10;
				radiusY += Time.deltaTime/10;
				// Adds about ten degrees per frame, so speed depends on frame rate; at 60 fps a
				// round takes roughly 36 frames.
				deg += (10f + Time.deltaTime);
			}
			transform.localPosition = AxisRotate(deg);
		} else {
			ResetParam();
		}
	}

	public void TogglePlayFlag(bool flag){
		if(flag){
			particle.Play();
		} else {
			particle.Stop();
		}
	}

	public void ResetParam(){
		deg = 0;
	}

	// 計算する関数 引数は角度
	Vector3 AxisRotate(float deg){
		// 度をラジアンへ変換 = 度 × π/180
		float rad = Mathf.Deg2Rad * deg;
		float x = radiusX * Mathf.Cos(rad);
		float y = radiusY * Mathf.Sin(rad);
		return new Vector3(x, y, 0);
	}
}
