using UnityEngine;

/// <summary>
/// State for dragging a selected object while the left mouse button is held
/// </summary>
public class EditorEditState : FSMState {

	[HideInInspector]
	public Transform selectedTransform;
	
	[HideInInspector]
	private TowerObject copiedObject;
	
	//Initialise
	public override void OnEnter (){
		// The root is dragged so the whole object moves, not just the child that was hit.
		selectedTransform = selectedTransform.transform.root;	

		LevelEditor.Instance.InitMoveSnap(selectedTransform);
		
	}

	//Clean up
	public override void OnExit(){
		
	}

	//Updates the selecteds objects position
	public override void OnUpdate (){
		
		transform.position = PlayerCamera.Instance.transform.position;
		
		if (Input.GetMouseButton(0) && selectedTransform != null)
		{		
			LevelEditor.Instance.MoveAndSnap (selectedTransform);
		}
		else
		{
			// Releasing the button turns the colliders back on and returns to idle.
			LevelEditor.Instance.ToggleColliders(selectedTransform, true);
			fsm.PerformTransition("idle");
		}
		
		if (Input.GetKeyDown(KeyCode.Delete))
		{
			Destroy(selectedTransform.gameObject);
			fsm.PerformTransition("idle");
		}


	}
}
