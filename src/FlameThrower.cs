/*
 * Starts the flame particles once the platform's starting tween ends and turns emission off when
 * the platform disintegrates.
 */
using UnityEngine;

public class FlameThrower : GenericPlatform {

    public ParticleSystem fire_PS;

    protected override void OnCompleteStartingTween()
    {
        base.OnCompleteStartingTween();

        fire_PS.Simulate(0.005f, true);
        fire_PS.enableEmission = true;
        fire_PS.Play();
    }

    public override void Disintegrate()
    {
        base.Disintegrate();
        fire_PS.enableEmission = false;
    }
}
