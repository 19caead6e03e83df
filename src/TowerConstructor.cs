/*
 * Builds a cylindrical tower from a bitmap in which each pixel color names a brick type and each
 * pixel row is one ring of radialSlabCount bricks. Start creates one scene instance per brick
 * prefab, maps each prefab's bitMapColor to its type, and flattens the pixels into brickTypeMap.
 * Each left click then adds one ring and each right click adds fifteen. BuildTower advances the
 * shared counter, height and angle, and every new brick starts its entry animation after a random
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;


public class TowerConstructor : MonoBehaviour
{
		public Texture2D towerBitMap;
		public int towerHeight;
		public int radialSlabCount = 24;
		public float slabHeight = 10f;

		public TowerBrick[] towerBricksPrefabs;

		/// <summary>
		/// yOffset, yRot and counter persist between BuildTower calls: the height of the next ring,
		/// the running angle, and the next index into brickTypeMap.
		/// </summary>
		private float yOffset = 0;
		private float yRot = 0;
		private int counter;
		private Dictionary<TowerBrickType, TowerBrick> towerBrickPrefabDict = new Dictionary<TowerBrickType, TowerBrick> ();
		private Dictionary<Color, TowerBrickType> brickTypeColorCodeDict = new Dictionary<Color, TowerBrickType> ();
		public List<TowerBrickType> brickTypeMap = new List<TowerBrickType> ();
	
		void Start ()
		{
				// A mismatch is only logged and Start carries on.
				if (towerBitMap.width != radialSlabCount) {
						Debug.LogError ("Tower bitmap must have a width of " + radialSlabCount + " pixels");		
				}
		
				foreach (TowerBrick towerBrickPrefab in towerBricksPrefabs) {
						// A duplicate is only logged; the Add that follows then throws an
						// ArgumentException for the repeated key.
						if (towerBrickPrefabDict.ContainsKey (towerBrickPrefab.brickType)) {
								Debug.LogError ("Duplicate TowerBrick types. Check the tower brick prefabs");
						}
						// These instances, not the assets, are the templates that new bricks clone
						// and whose material they adopt.
						TowerBrick brickInstance = Instantiate (towerBrickPrefab) as TowerBrick;
						towerBrickPrefabDict.Add (brickInstance.brickType, brickInstance);
			
			
						if (brickTypeColorCodeDict.ContainsKey (brickInstance.bitMapColor)) {
								Debug.LogError ("Duplicate TowerBrick color codes. Check the tower brick prefabs");
						}
						brickTypeColorCodeDict.Add (brickInstance.bitMapColor, brickInstance.brickType);
				}


				// Unity returns the pixels left to right and bottom to top, so the bottom row
				// becomes the first ring.
				Color[] pixels = towerBitMap.GetPixels ();
				// For example, a 24-pixel-wide bitmap with 960 pixels gives a towerHeight of 40.
				towerHeight = pixels.Length / radialSlabCount;
				for (int i = 0; i < pixels.Length; i++) {
						// Colors must match exactly. An unmatched color is logged, and the indexer
						// on the next line then throws a KeyNotFoundException.
						if (!brickTypeColorCodeDict.ContainsKey (pixels [i])) {
								Debug.LogError ("towerBitMap contains an unsupported color " + pixels [i]);
						}
						brickTypeMap.Add (brickTypeColorCodeDict [pixels [i]]);
				}
				Debug.Log (pixels.Length);
		}



		void Update ()
		{
				if (Input.GetMouseButtonDown (0)) {
						BuildTower (1);
				}
				if (Input.GetMouseButtonDown (1)) {
						BuildTower (15);
				}
		}

		private void BuildTower (int rows)
		{	
			
				// Once every entry in the map has been built, further clicks do nothing.
				if (counter == brickTypeMap.Count) {
						return;
				}
			
				for (int i=0; i<rows; i++) {
						for (int j=0; j<radialSlabCount; j++) {

								TowerBrick prefabInstance = towerBrickPrefabDict [brickTypeMap [counter++]];

								TowerBrick newBrick = Instantiate (prefabInstance, new Vector3 (0, yOffset, 0), Quaternion.Euler (0, yRot, 0)) as TowerBrick;
								// The brick adopts this template's material when its entry
								// animation ends.
								newBrick.originalPrefab = prefabInstance;
								newBrick.transform.parent = this.transform;
								newBrick.AnimateScaledEntry (Random.Range (0f, 1f));
				
								// With 24 slabs each brick turns 15 degrees. After a full ring
								// yRot reaches 360, so the next ring starts at the same angle.
								yRot += 360f / radialSlabCount;
				
								// Stops part-way through a ring when the map runs out, before the
								// height rises.
								if (counter == brickTypeMap.Count) {
										return;
								}
						}
						// level rise
						yOffset += slabHeight * transform.localScale.x;
				}
		}
}
