using UnityEngine;

namespace MonoExtensions
{
	public static class MonoExtensions
	{
		/// <summary>
		/// Set the layer of this GameObject and his children recurisvely to the same value 
		/// </summary>
		/// <param name="gameObject"></param>
		/// <param name="layer"></param>
		public static void SetLayerRecursively( this GameObject gameObject, int layer)
		{
			// This includes the object's own Transform and all its descendants, inactive ones too.
			Transform[] targets = gameObject.GetComponentsInChildren<Transform>(true);
			
			foreach (Transform target in targets)
			{
				target.gameObject.layer = layer;
			}
		}
	}
}
