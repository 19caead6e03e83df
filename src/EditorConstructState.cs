/*
 * Moves a newly created tower object to the snapped cursor position each frame; a valid left click
 * places it and starts another, while an invalid left click or a right click destroys it and
 * returns to idle.
 */
using UnityEngine;

/// <summary>
/// State for placing a newly constructed object
/// </summary>
public class EditorConstructState : FSMState {
	public TowerObject currentPlatform;
	public TowerObject prefab;
	public LayerMask layerMask;
	public Vector3 hitPoint;

	public override void OnEnter (){
		// dataObject must be an object array holding the prefab first and the already-created
		// instance second.
		prefab = (TowerObject)( (object[])dataObject)[0];
		currentPlatform = (TowerObject)( (object[])dataObject)[1];
	}

	public override void OnExit (){
		
	}

	//Updates the constructed platforms position
	public override void OnUpdate (){
		
		if (currentPlatform != null) 
		{
			transform.position = PlayerCamera.Instance.transform.position;
			
			if (LevelEditor.Instance.MoveAndSnap(currentPlatform.transform))
			{
				if (Input.GetMouseButtonDown(0))
				{
					
					//Handle Placement
					LevelEditor.Instance.ToggleColliders(currentPlatform.transform, true);
					// The same prefab name is reused so placing can repeat until cancelled.
					currentPlatform = TowerBuilder.Instance.CreateTunnelObject(prefab.name);
				}
			}
			else if (Input.GetMouseButtonDown(0))
			{
				//Clicked on no valid area
				Destroy (currentPlatform.gameObject);
				fsm.PerformTransition("idle");
			}
			if (Input.GetMouseButtonDown(1))
			{
				Destroy (currentPlatform.gameObject);
				fsm.PerformTransition("idle");
			}
		}
	}
}
