/*
 * One brick of the tower. It starts flattened and then plays a chained entry sequence: it grows to
 * full scale in grey, flashes its emission to white, restores its main color while the glow fades
 * to black, and finally takes the template brick's material.
 */
using UnityEngine;
using Holoville.HOTween;


public class TowerBrick : MonoBehaviour
{
		public Color bitMapColor;
		public TowerBrickType brickType;
		public TowerBrick originalPrefab;

		/// <summary>
		/// Holds the color replaced by grey, so that it can be put back after the flash.
		/// </summary>
		private Color previousMainColor;

		/// <summary>
		/// Exposed as properties so HOTween can tween the shader colors by property name.
		/// </summary>
		public Color EmissiveColor {
				get {
						return renderer.material.GetColor ("_Emission");		
				}
				set {
						renderer.material.SetColor ("_Emission", value);		
				}
		}

		public Color MainColor {
				get {
						return renderer.material.GetColor ("_Color");		
				}
				set {
						renderer.material.SetColor ("_Color", value);		
				}
		}

		void Awake ()
		{
				// With X and Z at zero the brick is invisible until AnimateScaledEntry grows it to
				// Vector3.one.
				transform.localScale = new Vector3 (0, 1, 0);
		}

		public void AnimateScaledEntry (float delay)
		{
				previousMainColor = MainColor;
				// Start by assuming the 'nothing' state
				MainColor = new Color (0.5f, 0.5f, 0.5f);
				HOTween.To (transform, 0.5f,
				            new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseOutQuad).Delay (delay).AutoKill (true).OnComplete (delegate {
						// Each step starts from the previous tween's OnComplete, so the flash
						// waits for the growth to finish and the fade waits for the flash.
						HOTween.To (this, 0.1f,
						            new TweenParms ().Prop ("EmissiveColor", Color.white).Ease (EaseType.EaseOutQuad).OnComplete (delegate {
								MainColor = previousMainColor;
								HOTween.To (this, 0.3f,
								            new TweenParms ().Prop ("EmissiveColor", Color.black).Ease (EaseType.EaseOutQuad).Delay (0f).OnComplete (delegate {
										// Once the glow has finished, the brick takes the material
										// from the template it was cloned from, and its own copy goes.
										Destroy (renderer.material);
										renderer.material = originalPrefab.renderer.material;
								}));
						}));
				}));
		}
}
