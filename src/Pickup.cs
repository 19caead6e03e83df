/*
 * Base for collectable tower objects. While spawned, each one listens for trigger entries and the
 * ReadyToPlay notification, and despawning removes both listeners. A trigger entry from anything
 * under the player's root calls the subclass's OnCollected, reverses the enter animation, plays
 * particles, marks the object consumed and unsubscribes, so collection fires once. Each frame, the
 * enter animation plays once after the tower's yOffset rises past the object.
 */
using Holoville.HOTween;
using UnityEngine;

public abstract class Pickup : TowerObject
{
    //Fields
    //--------------------------------------------------------------------------------
    public CollisionDetector collisionDetector;

    public ParticleSystem pSystem;

    //Methods
    //--------------------------------------------------------------------------------
    public abstract void OnCollected();

	public override void OnSpawn()
	{
		// add first trigger enter
		collisionDetector.TriggerEntered += this.HandleTriggerEnter;
		// notification handler
		NotificationCenter.AddListener(this.HandleReadyToPlay, NotificationType.ReadyToPlay);

		base.OnSpawn();
	}
	
	public override void OnDespawn()
	{
		NotificationCenter.RemoveListener(this.HandleReadyToPlay, NotificationType.ReadyToPlay);
		collisionDetector.TriggerEntered -= this.HandleTriggerEnter;
		
		base.OnDespawn();
	}
	
	//===    private
	private void HandleReadyToPlay(Notification note)
	{
		
	}
	
	protected void HandleTriggerEnter(Collider other)
	{
		if(other.transform.root == PlayerController.instance.transform)
		{
			OnCollected();
			PlayCollectedAnimation();
			
			towerObjectInfo.wasConsumed = true;

			collisionDetector.TriggerEntered -= this.HandleTriggerEnter;
		}
	}
	
	protected void PlayCollectedAnimation()
	{
		// Completing first makes the backwards play start from the fully shown state, not from
		// mid-animation.
		this.enterAnimation.Complete();
		this.enterAnimation.PlayBackwards();
		
		pSystem.Play();
	}
	
	protected override void Update()
	{
        if (TowerController.Instance.yOffset > transform.position.y &&
            GetAngleDiff() < 90.0f && !this.hasAnimated && !towerObjectInfo.wasConsumed)
		{

			this.hasAnimated = true;
			if(enterAnimation != null)
				this.enterAnimation.PlayForward();
		}

        // Within 20 units of the pivot, an object with an angle difference under 90 disintegrates;
        // any other is despawned straight to the pool.
        if (Vector3.Distance(TowerController.Instance.disintegrationPivot.position, transform.position) < 20)
		{
            if (GetAngleDiff() < 90.0f)
				Disintegrate();
			else
				PoolManager.Instance.Despawn(this);
		}
	}
	
	public override void Activate()
	{
	}
}
