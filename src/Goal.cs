using UnityEngine;
using System.Collections;

/// <summary>
/// A fish with the goal's colour and step is drawn in and, once inside, clears the stage. Clear
/// type 1 pulls it straight in (1.5 s); any other type spirals it in (4 s).
/// </summary>
public class Goal : MonoBehaviour
{
	public string color;
	public int step;
	[SerializeField] private int clearType = 1;

	public int getClearType()
	{
		return this.clearType;
	}

	public void ChangeGlow(string fishColor, int fishStep)
	{
		GoalGlowEffect glow = GetComponentInChildren<GoalGlowEffect> ();
		if (glow != null) {
			glow.ChangeGlow (fishColor == this.color && fishStep == this.step);
		}
	}

	void OnTriggerEnter2D(Collider2D fishCollider)
	{
		if (!fishCollider.CompareTag ("Player")) {
			return;
		}
		Colorball fish = fishCollider.GetComponent<Colorball> ();
		if (fish.getColor () != this.color || fish.getStep () != this.step) {
			return;
		}

		fish.EnterGoal (gameObject);
		GoalEffectAnimation effect = GetComponentInChildren<GoalEffectAnimation> ();
		if (effect != null) {
			effect.SetGoalEffect (this.clearType);
		}
		foreach (GoalRotationParticle particle in GetComponentsInChildren<GoalRotationParticle> ()) {
			particle.TogglePlayFlag (true);
		}
		StartCoroutine ("Clear");
	}

	IEnumerator Clear()
	{
		yield return new WaitForSeconds (this.clearType == 1 ? 1.5f : 4.0f);
		StageManager sm = FindObjectOfType<StageManager> ();
		sm.SaveClearedLevel ();
		sm.ShowClearUI (true);
	}
}
