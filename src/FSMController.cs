using UnityEngine;

/// <summary>
/// Finite State Machine controller.
/// </summary>
public class FSMController : MonoBehaviour{

	// Delegate for StateTransitionHandler events.
	public delegate void StateTransitionHandler(FSMState state, string transition);
	// StateTransitionHandler event.
	public event StateTransitionHandler ChangedState;

	// Any Unity script that needs to define transitions for this FSM.
	public Object owner;

	// Set of string names for state components.
	public System.Collections.Generic.List<string> stateNames;
	// Name of the FSM for dictionary lookups.
	public string fsmName;
	// Set of FSMTransition definitions.
	public System.Collections.Generic.List<FSMTransition> transitions;
	// Reference to the current FSMState that is active.
	public FSMState currentState;
	// Reference to whatever FSMState is to be the initial state.
	private FSMState initialState;
	// Variable to check whether this state machine is running or not.
	private bool isRunning;
	// Variable to check whether the states and transitions have been set up.
	private bool initialised;
	// Allows you to have child FSMs specify which child state is initial
	public int initialStateIndex;

	/// <summary>
	/// FSM dictionary for lookups outside this Class.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, FSMController>	fsmDictionary = new System.Collections.Generic.Dictionary<string, FSMController>();

	/// <summary>
	/// Store FSMController in dictionary.
	/// </summary>
	void Awake(){
		// Only the first controller registered under a given fsmName is kept; later ones with the
		// same name are left out of the lookup.
		if( fsmDictionary.ContainsKey(fsmName) == false ){
			fsmDictionary.Add (fsmName, this);
		}
	}

	/// <summary>
	/// Removes the FSMController from the dictionary on destroy.
	/// </summary>
	void OnDestroy(){
		// Stopping first lets the current state's OnExit run before the controller leaves the
		// lookup.
		StopFSM ();
		if( fsmDictionary.ContainsKey(fsmName) && fsmDictionary[fsmName] == this ){
			fsmDictionary.Remove(fsmName);
		}
	}

	/// <summary>
	/// Returns an FSMController based on "fsmName". 
	/// </summary>
	/// <param name="fsmName">FSM object name.</param>
	public static FSMController GetFSM(string fsmName){
		// The lookup is filled from the scene only when it is empty, such as when it is called
		// before any Awake. Two controllers with the same name make Add throw here. An unknown
		// fsmName throws KeyNotFoundException.
		if ( fsmDictionary.Values.Count == 0 ){
			FSMController[] controllers = FindObjectsOfType(typeof(FSMController)) as FSMController[];
			foreach(FSMController current in controllers){
				fsmDictionary.Add( current.fsmName, current );
			}
		}
		return fsmDictionary[fsmName];
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		InitializeStatesAndTransitions ();
	}

	// Instantiate and initialise all FSMState objects and transitions.
	/// <summary>
	/// Initializes all state and transitions.
	/// </summary>
	public void InitializeStatesAndTransitions(){
		// Start and ResumeFSM both call this, so the guard makes later calls do nothing.
		if( initialised )
			return;

		System.Collections.Generic.Dictionary<string, FSMState> stateMap = new System.Collections.Generic.Dictionary<string, FSMState>();

		// Loop through all the names in stateNames. For each name, get the FSMState component of that type on this game object, adding it if missing. Each state is stored in the FSMState dictionary "stateMap". 
		foreach( string stateName in stateNames ){
			FSMState state;

			// If this instance currently does not already have a component of type "stateName".
			if( GetComponent(stateName) == null ){
				// Each name must be a component type that derives from FSMState, or the cast gives
				// null. An existing component is reused, so its inspector values are kept.
				state = gameObject.AddComponent(stateName) as FSMState;
			}
			// if this instance currently already has a component of type "stateName".
			else{
				state = GetComponent(stateName) as FSMState;
			}

			state.fsm = this;

			// A duplicate name in stateNames throws here.
			stateMap.Add( stateName, state );
		}

		// fromState and toState must both appear in stateNames. Only the first transition with a
		// given name from a state is kept.
		foreach( FSMTransition fsmTransition in transitions ){
			FSMState state = stateMap[ fsmTransition.fromState ];
			if( state.map.ContainsKey( fsmTransition.transition ) == false ){
				state.map.Add( fsmTransition.transition, stateMap[ fsmTransition.toState ] );
			}
		}

		// initialStateIndex must be a valid index into stateNames; 0 picks the first name.
		initialState = stateMap[ stateNames[initialStateIndex] ];
		currentState = initialState;

		// This instance has been initialised.
		initialised = true;
	}

	// Allows you to start the state machine.
	/// <summary>
	/// Starts the FSM.
	/// </summary>
	public void StartFSM(){
		// The reset comes first so that OnEnter runs on the initial state rather than on the last
		// active one.
		ResetToInitialState ();
		ResumeFSM ();
	}

	// Allows you to start the state machine.
	/// <summary>
	/// Resums the FSM.
	/// </summary>
	public void ResumeFSM(){
		if( !isRunning ){
			// A null state means Start has not initialised yet, so initialise before entering.
			if( currentState == null ){
				InitializeStatesAndTransitions();
			}
			currentState.OnEnter();
			isRunning = true;
		}
	}

	// Allows you to stop the state machine.
	/// <summary>
	/// Stops the FSM.
	/// </summary>
	public void StopFSM(){
		if( isRunning ){
			currentState.OnExit();			
			isRunning = false;
		}
	}

	/// <summary>
	/// Resets the state of the FSM to its initial state.
	/// </summary>
	public void ResetFSM(){
		StopFSM ();
		ResetToInitialState ();
	}

	/// <summary>
	/// Restart the FSM from start.
	/// </summary>
	public void RestartFSM(){
		StopFSM ();
		ResetToInitialState ();
		StartFSM ();
	}

	/// <summary>
	/// Resets to initial state.
	/// </summary>
	public void ResetToInitialState(){
		currentState = initialState;
	}

	// The current state's OnUpdate() method is called from here.
	/// <summary>
	/// Calls the update method of the current state .
	/// </summary>
	void Update(){
		if( isRunning ){
			currentState.OnUpdate();
		}
	}

	// The current state's OnLateUpdate() method is called from here.
	/// <summary>
	/// Calls the late update method of the current state .
	/// </summary>
	void LateUpdate(){
		if( isRunning ){
			currentState.OnLateUpdate();
		}
	}

	// Interal method for passing the OnChangeState event onwards (in case a listener wants to know from the controller itself).
	/// <summary>
	/// Called when changing state. Passes event on.
	/// </summary>
	/// <param name="state">FSMState object.</param>
	/// <param name="transition">Transition string name.</param>
	void OnChangeState( FSMState state, string transition ){
		if( ChangedState != null ){
			ChangedState(state, transition);
		}
	}

	/// <summary>
	/// Performs the transition.
	/// </summary>
	/// <param name="transition">Transition string name.</param>
	public void PerformTransition(string transition){
		PerformTransition (transition, null);
	}
	
	/// <summary>
	/// Performs the transition with data object.
	/// </summary>
	/// <param name="transition">Transition string name.</param>
	/// <param name="data">Data object.</param>
	public void PerformTransition(string transition, params object[] data){
		// An unknown transition leaves the state unchanged and only logs a warning.
		if( currentState.map.ContainsKey( transition ) ){
			FSMState oldState = currentState;
			FSMState newState = currentState.map[ transition ];
			
			// Listeners are told before OnExit, so currentState is still the old state while they
			// run.
			OnChangeState( newState, transition );
			
			oldState.OnExit();
			currentState = newState;
			// Data is set before OnEnter so the new state can read it there. The overload without
			// data passes a null array.
			newState.dataObject = data;
			newState.OnEnter();
		}
		else{
			Debug.LogWarning( string.Format("The \"{0}\" state cannot perform the \"{1}\" transition ", currentState.GetType().ToString(), transition ) );
		}
	}
}
