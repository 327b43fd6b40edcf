/*
 * Records each child particle system's emission rate on awake and turns all emission off;
 * Kaynnista restores the recorded rates and Sammuta zeroes them again.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {

	ParticleSystem[] children;
	float[] origRates;
	float particleRate = 1f;
	int i;

	void Awake () 
	{
		children = GetComponentsInChildren<ParticleSystem>();
		origRates = new float[children.Length];
		KeraaTiedot();
		Sammuta();
	}

	void Update()
	{

	}

	void KeraaTiedot()
	{
		i = 0;
		foreach(ParticleSystem particles in children)
		{
			// Only the constant maximum is kept, so restoring sets a constant rate.
			origRates[i] = particles.emission.rate.constantMax;
			i ++;
		}
	}

	void Kaynnista()
	{
		i = 0;
		foreach(ParticleSystem particles in children)
		{
			particleRate = origRates[i];
			particles.SetEmissionRate(particleRate);
			i ++;
		}
	}

	void Sammuta()
	{
		foreach(ParticleSystem particles in children)
		{
			particles.SetEmissionRate(0f);
		}
	}
}
