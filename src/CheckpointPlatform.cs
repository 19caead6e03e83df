/*
 * When the player enters a non-starting platform, plays a particle burst and posts a
 * save-checkpoint notification.
 */
using UnityEngine;

public class CheckpointPlatform : StationaryPlatform
{
	public ParticleSystem enterPS;
	
	public override void OnPlayerEnter()
	{
		base.OnPlayerEnter();
		
		if(!isStartingPlatform)
		{
			this.enterPS.Play();
			NotificationCenter.Post(NotificationType.SaveCheckpoint);
		}
	}
}
