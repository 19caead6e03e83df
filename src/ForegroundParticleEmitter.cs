/*
 * While enabled, loops forever spawning ForegroundParticle copies at random intervals. Each one
 * starts at a random x across width, centred on the emitter, at the emitter's y and z. Each gets
 * random speed, lifetime and size plus the shared curves, and is parented to the emitter.
 * Disabling stops spawning; enabling starts a new loop.
 */
using UnityEngine;
using System.Collections;

public class ForegroundParticleEmitter : MonoBehaviour {
	public float width;
	public AnimationCurve distribution;

	public ForegroundParticle particlePrefab;
	public AnimationCurve velocityOverLifetime;
	public AnimationCurve sizeOverLifetime;
	public float minStartSpeed = 10;
	public float maxStartSpeed = 10;
	public float minStartLifeTime = 5;
	public float maxStartLifeTime = 5;
	public float minStartSize = 10;
	public float maxStartSize = 80;
	public float minRate = 2;
	public float maxRate = 10;

	void OnEnable () {
		StartCoroutine(EmitCoroutine());
	}
	
	/// <summary>
	/// Stops only the spawning; particles already created stay in place as children.
	/// </summary>
	void OnDisable() {
		StopAllCoroutines();
	}

	IEnumerator EmitCoroutine() {
		while(true) {
			// The wait lies between 1/minRate and 1/maxRate seconds; defaults 2 and 10 give 0.5 to
			// 0.1 s, about 2 to 10 particles a second.
			yield return new WaitForSeconds(Random.Range(1/minRate, 1/maxRate));
			ForegroundParticle fp = Instantiate(particlePrefab) as ForegroundParticle;
			float minX = transform.position.x - width/2;
			float maxX = transform.position.x + width/2;
			fp.transform.position = new Vector3(Random.Range(minX, maxX), transform.position.y, transform.position.z);

			fp.velocityOverLifetime = velocityOverLifetime;
			fp.speed = Random.Range(minStartSpeed, maxStartSpeed);
			fp.lifeTime = Random.Range(minStartLifeTime, maxStartLifeTime);
			// Width and height are drawn separately, so a particle can be anything from 10 by 80
			// to 80 by 10 at the defaults.
			fp.startSize = new Vector2(Random.Range(minStartSize, maxStartSize), Random.Range(minStartSize, maxStartSize));
			fp.sizeOverLifetime = sizeOverLifetime;
			fp.transform.parent = transform;
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.magenta;
		// Shows the spawn span in the editor as a magenta box width wide and 20 tall.
		Gizmos.DrawCube(transform.position, new Vector3(width, 20, 1));
	}
}
