using UnityEngine;

/// <summary>
/// Thin typed wrappers over the base controller's string-keyed state machine calls. Machine, state
/// and trigger names are plain strings, so renaming one in the state machine means editing every
/// wrapper here and the bindings in Start.
/// </summary>
[AddComponentMenu("Sage/Game/Base/MarvinSL_BaseController")]
public abstract class MarvinSL_BaseController : SageController
{
	/// <summary>
	/// Simple test to check if the 'Default' state machine is currently active.
	/// </summary>
	public bool Is_DefaultSM_Active()
	{
		// "Default" is the only state machine this controller addresses; every wrapper below
		// passes the same name.
		return IsStateMachineActive("Default");
	}
	
	/// <summary>
	/// Get the current state that is active in the 'Default' state machine.
	/// </summary>
	public string Get_DefaultSM_CurrentState()
	{
		// Returns the state name as a string, so callers compare against the same literals used in
		// the wrappers below.
		return GetStateMachineCurrentState("Default");
	}
	
	/// <summary>
	/// transitionTime is handed to StartStateMachine unchanged; enter, update and exit hooks bound
	/// in Start can only fire while this machine is running.
	/// </summary>
	public void Start_DefaultSM(float transitionTime)
	{
		StartStateMachine("Default", transitionTime);
	}
	
	/// <summary>
	/// Stopping the machine means no further enter, update or exit hooks run for its states until
	/// it is started again.
	/// </summary>
	public void Stop_DefaultSM(float transitionTime)
	{
		StopStateMachine("Default", transitionTime);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Celebrate' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_CelebrateState()
	{
		// This overload leaves the restart choice to the base class default; use the bool overload
		// to decide whether re-entering the current state restarts it.
		TransistionToState("Default", "Celebrate");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Celebrate' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_CelebrateState( bool allowStateRestart )
	{
		// allowStateRestart decides what happens when 'Celebrate' is already the current state.
		TransistionToState("Default", "Celebrate", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Celebrate' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_CelebrateState(float transitionTime)
	{
		// Unlike the Transition wrappers, ForceState skips the state map, so it can reach
		// 'Celebrate' from a state with no mapped path to it.
		ForceState("Default", "Celebrate", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Celebrate' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_CelebrateState(float transitionTime, bool allowStateRestart)
	{
		// allowStateRestart only matters when 'Celebrate' is already active; otherwise this blends
		// like the overload without it.
		ForceState("Default", "Celebrate", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'FixMarvin' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_FixMarvinState()
	{
		// Goes through the state map, so an unreachable 'FixMarvin' is decided by the base class
		// rather than forced.
		TransistionToState("Default", "FixMarvin");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'FixMarvin' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_FixMarvinState( bool allowStateRestart )
	{
		TransistionToState("Default", "FixMarvin", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'FixMarvin' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_FixMarvinState(float transitionTime)
	{
		// The game controller calls this with a transition time of 0, switching the pose at once
		// while the doctor is repositioned.
		ForceState("Default", "FixMarvin", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'FixMarvin' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_FixMarvinState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "FixMarvin", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'HurtIdle' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_HurtIdleState()
	{
		// State map path to 'HurtIdle'; same rules as the other Transition wrappers.
		TransistionToState("Default", "HurtIdle");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'HurtIdle' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_HurtIdleState( bool allowStateRestart )
	{
		TransistionToState("Default", "HurtIdle", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'HurtIdle' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_HurtIdleState(float transitionTime)
	{
		// Forced blend into 'HurtIdle' regardless of mapped paths.
		ForceState("Default", "HurtIdle", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'HurtIdle' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_HurtIdleState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "HurtIdle", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Idle' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_IdleState()
	{
		// State map path to 'Idle'; same rules as the other Transition wrappers.
		TransistionToState("Default", "Idle");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Idle' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_IdleState( bool allowStateRestart )
	{
		TransistionToState("Default", "Idle", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Idle' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_IdleState(float transitionTime)
	{
		// Forced blend into 'Idle' regardless of mapped paths.
		ForceState("Default", "Idle", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Idle' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_IdleState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Idle", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Tap' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_TapState()
	{
		// State map path to 'Tap'. The game controller reaches 'Tap' through TapTrig instead of
		// this call.
		TransistionToState("Default", "Tap");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'Tap' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_TapState( bool allowStateRestart )
	{
		TransistionToState("Default", "Tap", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Tap' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_TapState(float transitionTime)
	{
		// Forced blend into 'Tap' regardless of mapped paths.
		ForceState("Default", "Tap", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'Tap' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_TapState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Tap", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'TapHurt' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_TapHurtState()
	{
		// State map path to 'TapHurt'. The game controller reaches 'TapHurt' through TapHurtTrig
		// instead of this call.
		TransistionToState("Default", "TapHurt");
	}
	
	/// <summary>
	/// Uses a state map to perform checks on the shortest path and possiblity to go to the 'TapHurt' state from the current state in the 'Default' state machine.
	/// </summary>
	public void Transition_DefaultSM_TapHurtState( bool allowStateRestart )
	{
		TransistionToState("Default", "TapHurt", allowStateRestart);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'TapHurt' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_TapHurtState(float transitionTime)
	{
		// Forced blend into 'TapHurt' regardless of mapped paths.
		ForceState("Default", "TapHurt", transitionTime);
	}
	
	/// <summary>
	/// Doesn't use a state map to blend from the current state to the 'TapHurt' state in the 'Default' state machine.
	/// </summary>
	public void Force_DefaultSM_TapHurtState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "TapHurt", transitionTime, allowStateRestart);
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'Celebrate' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_CelebrateState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'Celebrate' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_CelebrateState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'Celebrate' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_CelebrateState_Exited()
	{
		
	}

	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'FixMarvin' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_FixMarvinState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'FixMarvin' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_FixMarvinState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'FixMarvin' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_FixMarvinState_Exited()
	{
		
	}

	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'HurtIdle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_HurtIdleState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'HurtIdle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_HurtIdleState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'HurtIdle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_HurtIdleState_Exited()
	{
		
	}

	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'Idle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_IdleState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'Idle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_IdleState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'Idle' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_IdleState_Exited()
	{
		
	}

	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'Tap' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'Tap' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'Tap' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapState_Exited()
	{
		
	}

	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when entering the 'TapHurt' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapHurtState_Entered()
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when updating the 'TapHurt' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapHurtState_Updated(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called when exiting the 'TapHurt' state of the 'Default' state machine.
	/// </summary>
	protected virtual void On_DefaultSM_TapHurtState_Exited()
	{
		
	}
	
	/// <summary>
	/// Jump the 'Default' state machine to the 'Celebrate' state if the condition is valid.
	/// </summary>
	public void Trigger_CelebrateTrig()
	{
		// SendMessage calls every method named "Trigger" on components of this GameObject. With
		// the default options Unity logs an error when no component receives it. The string must
		// match the trigger name set up in the state machine.
		gameObject.SendMessage("Trigger", "CelebrateTrig");
	}

	/// <summary>
	/// Jump the 'Default' state machine to the 'TapHurt' state if the condition is valid.
	/// </summary>
	public void Trigger_TapHurtTrig()
	{
		// Same dispatch as Trigger_CelebrateTrig. Whether the jump happens is decided by the
		// trigger's condition, not here.
		gameObject.SendMessage("Trigger", "TapHurtTrig");
	}

	/// <summary>
	/// Jump the 'Default' state machine to the 'Tap' state if the condition is valid.
	/// </summary>
	public void Trigger_TapTrig()
	{
		// Same dispatch as Trigger_CelebrateTrig, using the "TapTrig" trigger name.
		gameObject.SendMessage("Trigger", "TapTrig");
	}
	
	/// <summary>
	/// (MarvinSyringeLab_BaseController.cs) Delegate called prior to each fixed update of the active logic state machine, to determine if the app deals with controller movement using 'ApplyMovement' function.
	/// </summary>
	/// <param name="movementAmount">
	/// Additional positional change passed from the active state's 'SageStateTransform' component (passthrough from 'ApplyMovement' function).
	/// </param>
	/// <param name="rotationAmount">
	/// Additional rotational change passed from the active state's 'SageStateTransform' component (passthrough from 'ApplyMovement' function).
	/// </param>
	/// <param name="movementTarget">
	/// The target game object to move and rotate based on root motion from the state's animation and positional/rotational differentials extracted from 'SageStateTransform' component (passthrough from 'ApplyMovement' function).
	/// </param>
	/// <returns>
	/// True if the app is willing to handle controller movement true false (use internal movement - prefered for simple/common setups).
	/// </returns>
	public virtual bool ApplyMovement(Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
	{
		// Returning false keeps the base class's built-in movement. An override that returns true
		// takes over moving and rotating movementTarget itself.
		return false;
	}
	
	/// <summary>
	/// Resets the controller and looks up the 'MarvinSL' library asset.
	/// </summary>
	public override void Reset()
	{
		// The lookup runs after base.Reset, so the asset found below overrides whatever the base
		// assigned to libraryAsset.
		base.Reset();
		
		// Also searches loaded assets, not only scene objects, so the library asset is found
		// without being placed in the scene.
		Object[] assets = FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));
		
		for (int i = 0; i < assets.Length; i++)
		{
			// Case-insensitive match using the current culture; the first match wins. With no
			// match, libraryAsset keeps whatever base.Reset left.
			if (assets[i].name.Equals("MarvinSL", System.StringComparison.CurrentCultureIgnoreCase))
			{
				libraryAsset = (SageLibraryAsset)assets[i];
				break;
			}
		}
	}

	/// <summary>
	/// MonoBehaviour Start initialization.
	/// </summary>
	protected virtual void Start()
	{
		// SM delegate bindings:
		SetStateEnteredDelegate("Default", "Celebrate", On_DefaultSM_CelebrateState_Entered);
		// Each state gets enter, update and exit bindings. A state added to the machine needs
		// three more lines here plus matching virtual hooks, or its overrides never run.
		SetStateUpdatedDelegate("Default", "Celebrate", On_DefaultSM_CelebrateState_Updated);
		SetStateExitedDelegate ("Default", "Celebrate", On_DefaultSM_CelebrateState_Exited);
		SetStateEnteredDelegate("Default", "FixMarvin", On_DefaultSM_FixMarvinState_Entered);
		SetStateUpdatedDelegate("Default", "FixMarvin", On_DefaultSM_FixMarvinState_Updated);
		SetStateExitedDelegate ("Default", "FixMarvin", On_DefaultSM_FixMarvinState_Exited);
		SetStateEnteredDelegate("Default", "HurtIdle", On_DefaultSM_HurtIdleState_Entered);
		SetStateUpdatedDelegate("Default", "HurtIdle", On_DefaultSM_HurtIdleState_Updated);
		SetStateExitedDelegate ("Default", "HurtIdle", On_DefaultSM_HurtIdleState_Exited);
		SetStateEnteredDelegate("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate ("Default", "Idle", On_DefaultSM_IdleState_Exited);
		SetStateEnteredDelegate("Default", "Tap", On_DefaultSM_TapState_Entered);
		SetStateUpdatedDelegate("Default", "Tap", On_DefaultSM_TapState_Updated);
		SetStateExitedDelegate ("Default", "Tap", On_DefaultSM_TapState_Exited);
		SetStateEnteredDelegate("Default", "TapHurt", On_DefaultSM_TapHurtState_Entered);
		SetStateUpdatedDelegate("Default", "TapHurt", On_DefaultSM_TapHurtState_Updated);
		SetStateExitedDelegate ("Default", "TapHurt", On_DefaultSM_TapHurtState_Exited);

		// The virtual is bound, so a subclass override of ApplyMovement is what gets called. A
		// subclass Start must call base.Start or none of these bindings exist.
		SetApplyMovementDelegate(ApplyMovement);
	}
}
