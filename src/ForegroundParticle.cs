using UnityEngine;

public class ForegroundParticle : MonoBehaviour
{
    // Set by ForegroundParticleEmitter when it spawns the particle.
    public AnimationCurve velocityOverLifetime;
    public AnimationCurve sizeOverLifetime;
    public float speed;
    public float lifeTime;
    public Vector2 startSize;

    private float age;

    private void Update()
    {
        age += Time.deltaTime;
        if (age >= lifeTime)
        {
            Destroy(gameObject);
            return;
        }

        // Both curves are read over the normalised age, 0 at birth to 1 at death.
        var t = age / lifeTime;
        transform.position += Vector3.up * (speed * velocityOverLifetime.Evaluate(t) * Time.deltaTime);

        var size = sizeOverLifetime.Evaluate(t);
        transform.localScale = new Vector3(startSize.x * size, startSize.y * size, 1f);
    }
}
