/*
 * Starts the thrust particles once the starting tween ends and stops them after the base despawn
 * has run.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;


public class JumperPlatform : GenericPlatform
{
    public ParticleSystem thrust_PS;

    protected override void OnCompleteStartingTween()
    {
        base.OnCompleteStartingTween();

        thrust_PS.Play();
    }

    public override void OnDespawn()
    {
        base.OnDespawn();
        thrust_PS.Stop();
    }
}
