/*
 * A pickup worth a flat 10 points: collecting it raises the score by 10 (for example, 40 becomes
 * 50) and plays its sound.
 */
using UnityEngine;

public class CoinGold : Pickup
{
    //Fields
    //--------------------------------------------------------------------------------
    public AudioSource audioSource;

	//Methods
	//--------------------------------------------------------------------------------
	public override void OnCollected()
	{
		ScoreController.Instance.Score += 10;
		audioSource.Play();
	}
}
