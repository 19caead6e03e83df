using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor idle state. When level editor is running, this is the main bulk of the system
/// </summary>
public class EditorIdleState : FSMState {

	private EditorEditState editorState;
	
	public LayerMask layerMask;
	public Material selectionMaterial;
	private Transform previousHit;
	
	//Idle methods
	private Vector3 previousMousePosition;

	//Copied object
	private TowerObject copiedObject;
	private TowerObjectInfo copiedObjectSettings;

	//Selected Object
	public TowerObject selectedObject;
	public Rect windowRect = new Rect(0, 0, 300, 200);

	private Dictionary<Renderer,Material> selectionMaterialDictionary = new Dictionary<Renderer, Material>();
	
	void Start () {
		editorState = GetComponent<EditorEditState>();
	}

	public override void OnEnter ()
	{
		DebugView.Instance.OnDebugView += DebugViewHandler;
		// A copy is made on each entry, so changes to selectionMaterial never reach the assigned
		// asset.
		selectionMaterial = Instantiate(selectionMaterial) as Material;
	}

	public override void OnExit ()
	{
		// Unsubscribing here pairs with OnEnter, so the GUI handler runs only while idle.
		DebugView.Instance.OnDebugView -= DebugViewHandler;
	}

	//Choose an object
	public override void OnUpdate (){
		transform.position = PlayerCamera.Instance.transform.position;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		// Hits on the editor object are skipped. The check below also ignores children of
		// TowerController and leaves the selection unchanged.
		if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask) && hit.transform != LevelEditor.Instance.transform) 
		{		
			//Dont touch the points
			if (hit.transform.parent != null)
				if (hit.transform.parent == TowerController.Instance.transform)
					return;				
			


			//HANDLE ON LEFT CLICK
			if (Input.GetMouseButtonDown(0))
			{		
				//Un-Select Previous Selected Item
				if (previousHit != null)
				{
					HighlightObject(previousHit.root, false);
					previousHit = null;
				}

				//Select Current Item
				HighlightObject(hit.transform.root, true);
				selectedObject = hit.transform.root.GetComponent<TowerObject>();
				
				previousHit = hit.transform.root;
				previousMousePosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				
			}

			//If holding down left click
			if (Input.GetMouseButton(0))
			{
				//Use a delta to move the object				
				Vector3 currentMousePosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				
				// Viewport units run 0 to 1, so 0.005 is half a percent of the screen, about 10
				// pixels on a screen 1920 wide (0.005 × 1920 = 9.6).
				if (Vector3.Distance(currentMousePosition, previousMousePosition) > .005f)
				{
					// The hit transform is passed on and the edit state replaces it with its root
					// in OnEnter.
					editorState.selectedTransform = hit.transform;
					fsm.PerformTransition("edit");
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0) && previousHit != null)
			{
				HighlightObject(previousHit, false);
				previousHit = null;
			}
		}
		
		// Once destroyed, selectedObject compares equal to null under Unity's equality, so the key
		// stops acting.
		if (Input.GetKeyDown(KeyCode.Delete) && selectedObject != null)
		{
			//Destroy selected object
			Destroy (selectedObject.gameObject);
		}

		if (Input.GetKeyDown(KeyCode.C) && selectedObject != null)
		{
			//Copied Object
			copiedObject = selectedObject;
			// Settings are read at copy time and applied to every paste.
			copiedObjectSettings = selectedObject.GetPlatformInfo();
		}
		if (Input.GetKeyDown(KeyCode.V) && selectedObject != null && copiedObject != null)
		{
			//Paste copied object

			TowerObject newObject = TowerBuilder.Instance.CreateTunnelObject(copiedObject.name);
			newObject.ApplySettings(copiedObjectSettings);
			// The order must match EditorConstructState: the prefab at 0 and the new instance at
			// 1.
			fsm.PerformTransition("construct", new object[]{copiedObject, newObject});
		}


	}

	private void DebugViewHandler()
	{
		if (selectedObject != null)
		{
			selectedObject.EditorGUIOptions();
		}
	}

	private void DoMyWindow(int windowID) {
	}

	/// <summary>
	///  Keeps a record of the current materials for each child object, along with giving them the highlighted material
	/// </summary>
	private void HighlightObject(Transform target, bool isEnabled)
	{
		if (isEnabled)
		{	
			Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
			// Clearing first means the dictionary holds only the originals of the current
			// selection.
			selectionMaterialDictionary.Clear();
			foreach (Renderer r in renderers)
			{				
				// Each original material is kept so it can be put back on unselect.
				selectionMaterialDictionary.Add(r, r.sharedMaterial);
				r.material = selectionMaterial;
			}		
		}
		else
		{
			Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers)
			{			
				// Only renderers recorded at highlight time are restored; any others keep their
				// current material.
				if (selectionMaterialDictionary.ContainsKey(r))
				{
					r.material = selectionMaterialDictionary[r];
					selectionMaterialDictionary.Remove(r);
				}
			}
		}
	}
}
