/*
 * While fading is switched on, shrinks every particle's remaining lifetime and size by the frame
 * time each frame, so particles die off smoothly; ResetFadeOutParam stops the shrinking.
 */
using UnityEngine;

public class FadeOutParticleEffect : MonoBehaviour {

	bool fadingParticle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(fadingParticle)
			SetParticleLifeTime();
	}

	public void FadeOutLifeTime(){
		fadingParticle = true;
	}

	public void ResetFadeOutParam(){
		fadingParticle = false;
	}

	void SetParticleLifeTime(){
	
		ParticleSystem.Particle[] set_of_particles = new ParticleSystem.Particle[gameObject.particleSystem.particleCount+1];
		
		int no_of_particles = particleSystem.GetParticles(set_of_particles);
		for (int i = 0 ; i < no_of_particles ; i++)
		{
			// A particle whose lifetime or size has already reached zero is pinned at zero; a size
			// of 0.5 gets there after about half a second at any frame rate.
			if (set_of_particles[i].lifetime > 0 && set_of_particles[i].size > 0)
			{
				set_of_particles[i].lifetime -= Time.deltaTime;
				set_of_particles[i].size -= Time.deltaTime;
			} 
			else
			{
				set_of_particles[i].lifetime = 0;
				set_of_particles[i].size = 0;
			}
		}
		gameObject.particleSystem.SetParticles(set_of_particles, no_of_particles);
	}
}
