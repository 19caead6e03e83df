using UnityEngine;
using Holoville.HOTween;

[RequireComponent (typeof(SpringJoint2D))]
public class SphereController : MonoBehaviour
{
	
		private SpringJoint2D sJoint;
		private bool isEngulfing;
	public bool isPlayer;
	
		// Use this for initialization
		void Awake ()
		{
				sJoint = GetComponent<SpringJoint2D> ();
				sJoint.enabled = false;
		}
	
	void Start ()
	{
	}
	
		// Update is called once per frame
		void FixedUpdate ()
		{
		
		}
	
	void OnCollisionEnter2D (Collision2D collision2D)
	{
		if (isPlayer && !isEngulfing) {
						// Only a strictly smaller ball can be engulfed, and size is compared by x
						// scale alone.
						if (collision2D.transform.localScale.x < transform.localScale.x) {
								// isEngulfing blocks any further engulfing until the growth tween
								// completes.
								isEngulfing = true;
								sJoint.connectedBody = collision2D.rigidbody;
								sJoint.enabled = true;
					
					
					
								// Ball Sizin Alani: Pi * r ^ 2
								// Her 10 ballon birinin alani +1 scale artirir
								float curArea = Mathf.Pow (transform.localScale.x / 2, 2) * Mathf.PI / 10;
								float otherArea = Mathf.Pow (collision2D.transform.localScale.x / 2, 2) * Mathf.PI / 10;
								float newArea = curArea + otherArea;
								// Scale is multiplied by the square root of the area ratio, so the
								// new area is the sum. For example, scale 2 absorbing scale 1 gives
								// areas 0.314 and 0.0785, a ratio of 1.25, and a new scale of 2.236.
								Vector3 newScale = transform.localScale * Mathf.Sqrt (newArea / curArea);
					
								Debug.Log (string.Format ("previous Scale: {0} , current Area {1}, other Area {2}, new Area {3}, newScale {4}", transform.localScale, curArea, otherArea, newArea, newScale));
					
								// Both tweens run on FixedUpdate to stay in step with the physics.
								HOTween.To (transform, 1f,
						new TweenParms ().Prop ("localScale", newScale).Ease (EaseType.EaseInOutQuad).UpdateType (UpdateType.FixedUpdate).AutoKill (true).OnComplete (delegate {
							sJoint.enabled = false;
							isEngulfing = false;
						}).OnUpdate (delegate {
							// Mass follows the same area formula while the scale grows.
							rigidbody2D.mass = Mathf.Pow (transform.localScale.x / 2, 2) * Mathf.PI / 10;
						})); 
					
					
								HOTween.To (collision2D.transform, 1f,
						new TweenParms ().Prop ("localScale", Vector3.zero).Ease (EaseType.EaseInOutQuad).UpdateType (UpdateType.FixedUpdate).AutoKill (true).OnComplete (delegate {
							Destroy (collision2D.gameObject);
						}));
			
						}



			
				}

	}
}
