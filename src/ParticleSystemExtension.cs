/*
 * Extension methods that read, set or toggle a ParticleSystem's emission through its emission
 * module. rateOverTime is copied, changed and assigned back because MinMaxCurve is a struct.
 */
using UnityEngine;
public static class ParticleSystemExtension {
    public static float GetEmissionRate(this ParticleSystem particleSystem) {
        return particleSystem.emission.rateOverTime.constantMax;
    }

    public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate) {
        var emission = particleSystem.emission;
        ParticleSystem.MinMaxCurve rate = emission.rateOverTime;
        rate.constantMax = emissionRate;
        emission.rateOverTime = rate;
    }

    public static void EnableEmission(this ParticleSystem particleSystem, bool enabled) {
        var emission = particleSystem.emission;
        emission.enabled = enabled;
    }
}
