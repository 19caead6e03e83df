/*
 * A pickup that, when collected, adds one to the can count and plays its sound at a pitch from the
 * can controller.
 */
using UnityEngine;

public class Coin : Pickup
{
    public AudioSource audioSource;

	//Methods
	//--------------------------------------------------------------------------------
	public override void OnCollected()
	{
        FoodCanController.Instance.CanCount++;
        audioSource.pitch = FoodCanController.Instance.GetPickUpSoundPitch();
		audioSource.Play();
	}
}
