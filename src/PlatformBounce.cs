/*
 * On player contact, plays a sound and launches the player with a jump strength of 255.
 */
using UnityEngine;

public class PlatformBounce : GenericPlatform {

    public AudioSource sfx;

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();

        sfx.Play();
        PlayerController.instance.Jump(255);
    }
}
