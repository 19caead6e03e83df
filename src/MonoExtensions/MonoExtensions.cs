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
			// By default this includes the object's own Transform and its active descendants only,
			// so inactive children keep their layer.
			Transform[] targets = gameObject.GetComponentsInChildren<Transform>();
			
			foreach (Transform target in targets)
			{
				target.gameObject.layer = layer;
			}
		}
	}
}
