using System;
using UnityEngine;

///<summary>
///A component that is generated for every model controller by the toolchain.
///Provides all the animation and sound hookups for the model.
///</summary>
[AddComponentMenu("Sage/Game/Base/HallieSL_BaseController")]
public abstract class HallieSL_BaseController : SageController
{
	///<summary>
	///Checks if the DefaultSM state machine is currently active.
	///</summary>
	///<returns> True if the DefaultSM state machine is currently active, false if not.</returns>
	public bool Is_DefaultSM_Active ()
	{
		// Every member of this class addresses the state machine by the literal name "Default", so
		// renaming it in the asset breaks all of these calls silently.
		return IsStateMachineActive ("Default");
	}

	///<summary>
	///Gets the current state of DefaultSM state machine.
	///</summary>
	///<returns>The current state of DefaultSM state machine.</returns>
	public string Get_DefaultSM_CurrentState ()
	{
		// The returned state name is compared against literals such as "Idle" by the game
		// controller, so state names must match exactly.
		return GetStateMachineCurrentState ("Default");
	}

	///<summary>
	///Starts the DefaultSM state machine.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the default animation and the animations that drive the individual states.</param>
	public void Start_DefaultSM (float transitionTime)
	{
		// The state machine name passed here is "Default", which also happens to be the name of
		// one of its states; the two are distinct.
		StartStateMachine ("Default", transitionTime);
	}

	///<summary>
	///Stops the DefaultSM state machine.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to fade out the animations that drive the current state. The transition time currently does nothing.</param>
	public void Stop_DefaultSM (float transitionTime)
	{
		// Any transition time given here is passed through, but the documented behaviour says it
		// has no effect yet.
		StopStateMachine ("Default", transitionTime);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Clipboard state.
	///</summary>
	public void Transition_DefaultSM_ClipboardState ()
	{
		// Passing false means a transition into Clipboard while Clipboard is already playing does
		// not restart its animation.
		TransistionToState ("Default", "Clipboard", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Clipboard state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_ClipboardState (bool allowStateRestart)
	{
		TransistionToState ("Default", "Clipboard", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Clipboard state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_ClipboardState (float transitionTime)
	{
		// Forcing bypasses the transitions defined in the state machine, so it can reach Clipboard
		// from a state that has no route to it.
		ForceState ("Default", "Clipboard", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Clipboard state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_ClipboardState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "Clipboard", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the CompA state.
	///</summary>
	public void Transition_DefaultSM_CompAState ()
	{
		TransistionToState ("Default", "CompA", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the CompA state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_CompAState (bool allowStateRestart)
	{
		TransistionToState ("Default", "CompA", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the CompA state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_CompAState (float transitionTime)
	{
		ForceState ("Default", "CompA", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the CompA state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_CompAState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "CompA", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the CompB state.
	///</summary>
	public void Transition_DefaultSM_CompBState ()
	{
		TransistionToState ("Default", "CompB", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the CompB state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_CompBState (bool allowStateRestart)
	{
		TransistionToState ("Default", "CompB", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the CompB state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_CompBState (float transitionTime)
	{
		ForceState ("Default", "CompB", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the CompB state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_CompBState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "CompB", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Default state.
	///</summary>
	public void Transition_DefaultSM_DefaultState ()
	{
		// The state called "Default" is separate from the state machine called "Default"; the
		// first argument names the machine, the second the state.
		TransistionToState ("Default", "Default", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Default state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_DefaultState (bool allowStateRestart)
	{
		TransistionToState ("Default", "Default", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Default state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_DefaultState (float transitionTime)
	{
		ForceState ("Default", "Default", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Default state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_DefaultState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "Default", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Idle state.
	///</summary>
	public void Transition_DefaultSM_IdleState ()
	{
		// Idle is the state the game controller waits for before it accepts any new interaction,
		// so reaching it reopens input.
		TransistionToState ("Default", "Idle", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Idle state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_IdleState (bool allowStateRestart)
	{
		TransistionToState ("Default", "Idle", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Idle state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_IdleState (float transitionTime)
	{
		ForceState ("Default", "Idle", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Idle state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_IdleState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "Idle", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneA state.
	///</summary>
	public void Transition_DefaultSM_PhoneAState ()
	{
		TransistionToState ("Default", "PhoneA", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneA state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_PhoneAState (bool allowStateRestart)
	{
		TransistionToState ("Default", "PhoneA", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneA state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_PhoneAState (float transitionTime)
	{
		ForceState ("Default", "PhoneA", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneA state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_PhoneAState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "PhoneA", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneB state.
	///</summary>
	public void Transition_DefaultSM_PhoneBState ()
	{
		TransistionToState ("Default", "PhoneB", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneB state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_PhoneBState (bool allowStateRestart)
	{
		TransistionToState ("Default", "PhoneB", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneB state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_PhoneBState (float transitionTime)
	{
		ForceState ("Default", "PhoneB", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneB state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_PhoneBState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "PhoneB", transitionTime, allowStateRestart);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneC state.
	///</summary>
	public void Transition_DefaultSM_PhoneCState ()
	{
		TransistionToState ("Default", "PhoneC", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the PhoneC state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_PhoneCState (bool allowStateRestart)
	{
		TransistionToState ("Default", "PhoneC", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneC state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_PhoneCState (float transitionTime)
	{
		ForceState ("Default", "PhoneC", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the PhoneC state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_PhoneCState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "PhoneC", transitionTime, allowStateRestart);
	}

	///<summary>
	///Called when the DefaultSM has entered the Clipboard state.
	///</summary>
	protected virtual void On_DefaultSM_ClipboardState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the Clipboard state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_ClipboardState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the Clipboard state.
	///</summary>
	protected virtual void On_DefaultSM_ClipboardState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the CompA state.
	///</summary>
	protected virtual void On_DefaultSM_CompAState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the CompA state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_CompAState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the CompA state.
	///</summary>
	protected virtual void On_DefaultSM_CompAState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the CompB state.
	///</summary>
	protected virtual void On_DefaultSM_CompBState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the CompB state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_CompBState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the CompB state.
	///</summary>
	protected virtual void On_DefaultSM_CompBState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the Default state.
	///</summary>
	protected virtual void On_DefaultSM_DefaultState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the Default state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_DefaultState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the Default state.
	///</summary>
	protected virtual void On_DefaultSM_DefaultState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the Idle state.
	///</summary>
	protected virtual void On_DefaultSM_IdleState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the Idle state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_IdleState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the Idle state.
	///</summary>
	protected virtual void On_DefaultSM_IdleState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the PhoneA state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneAState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the PhoneA state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_PhoneAState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the PhoneA state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneAState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the PhoneB state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneBState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the PhoneB state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_PhoneBState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the PhoneB state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneBState_Exited ()
	{
	}

	///<summary>
	///Called when the DefaultSM has entered the PhoneC state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneCState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the PhoneC state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_PhoneCState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the PhoneC state.
	///</summary>
	protected virtual void On_DefaultSM_PhoneCState_Exited ()
	{
	}

	///<summary>
	///Triggers the Clipboard state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "Clipboard").
	///</summary>
	public void Trigger_Clipboard ()
	{
		// SendMessage reaches every component on this GameObject that has a Trigger method, not
		// only this controller, and it logs an error if no receiver exists.
		gameObject.SendMessage("Trigger", "Clipboard");
	}

	///<summary>
	///Triggers the CompA state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "CompA").
	///</summary>
	public void Trigger_CompA ()
	{
		gameObject.SendMessage("Trigger", "CompA");
	}

	///<summary>
	///Triggers the CompB state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "CompB").
	///</summary>
	public void Trigger_CompB ()
	{
		gameObject.SendMessage("Trigger", "CompB");
	}

	///<summary>
	///Triggers the CompC state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "CompC").
	///</summary>
	public void Trigger_CompC ()
	{
		// CompC has trigger support here but no CompC state or state hooks, so the state it leads
		// to is not named in this class.
		gameObject.SendMessage("Trigger", "CompC");
	}

	///<summary>
	///Triggers the PhoneA state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "PhoneA").
	///</summary>
	public void Trigger_PhoneA ()
	{
		gameObject.SendMessage("Trigger", "PhoneA");
	}

	///<summary>
	///Triggers the PhoneB state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "PhoneB").
	///</summary>
	public void Trigger_PhoneB ()
	{
		gameObject.SendMessage("Trigger", "PhoneB");
	}

	///<summary>
	///Triggers the PhoneC state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "PhoneC").
	///</summary>
	public void Trigger_PhoneC ()
	{
		gameObject.SendMessage("Trigger", "PhoneC");
	}

	///<summary>
	///Moves and rotates the game object that the animation state machines are driving.
	///</summary>
	///<param name="movementAmount">The amount to move the game object.</param>
	///<param name="rotationAmount">The amount to rotate the game object.</param>
	///<param name="movementTarget">The GameObject to move.</param>
	public virtual bool ApplyMovement (Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
	{
		// Returning false tells the state machine this controller did not apply any movement
		// itself; subclasses override to take over root motion.
		return false;
	}

	/// <summary>
	/// Reset runs when the component is added or reset in the editor, and it binds the library
	/// asset whose name matches case-insensitively.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		// This search includes assets that are not placed in the scene, so a library asset only on
		// disk can still be found.
		SageLibraryAsset[] libraryAssetsInScene = (SageLibraryAsset[])UnityEngine.Object.FindObjectsOfTypeIncludingAssets (typeof(SageLibraryAsset));

		for (int i = 0; i < libraryAssetsInScene.Length; i++) {
			// The first match wins; if several library assets share the name ignoring case, later
			// ones are never chosen.
			if (libraryAssetsInScene [i].name.Equals ("HallieSL", StringComparison.OrdinalIgnoreCase)) {
				libraryAsset = libraryAssetsInScene [i];
				break;
			}
		}
	}

	/// <summary>
	/// The hooks are registered in Start, so state changes before Start runs do not reach the
	/// virtual On_ methods.
	/// </summary>
	protected virtual void Start ()
	{
		SetStateEnteredDelegate ("Default", "Clipboard", On_DefaultSM_ClipboardState_Entered);
		SetStateUpdatedDelegate ("Default", "Clipboard", On_DefaultSM_ClipboardState_Updated);
		SetStateExitedDelegate ("Default", "Clipboard", On_DefaultSM_ClipboardState_Exited);

		SetStateEnteredDelegate ("Default", "CompA", On_DefaultSM_CompAState_Entered);
		SetStateUpdatedDelegate ("Default", "CompA", On_DefaultSM_CompAState_Updated);
		SetStateExitedDelegate ("Default", "CompA", On_DefaultSM_CompAState_Exited);

		SetStateEnteredDelegate ("Default", "CompB", On_DefaultSM_CompBState_Entered);
		SetStateUpdatedDelegate ("Default", "CompB", On_DefaultSM_CompBState_Updated);
		SetStateExitedDelegate ("Default", "CompB", On_DefaultSM_CompBState_Exited);

		SetStateEnteredDelegate ("Default", "Default", On_DefaultSM_DefaultState_Entered);
		SetStateUpdatedDelegate ("Default", "Default", On_DefaultSM_DefaultState_Updated);
		SetStateExitedDelegate ("Default", "Default", On_DefaultSM_DefaultState_Exited);

		SetStateEnteredDelegate ("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate ("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate ("Default", "Idle", On_DefaultSM_IdleState_Exited);

		SetStateEnteredDelegate ("Default", "PhoneA", On_DefaultSM_PhoneAState_Entered);
		SetStateUpdatedDelegate ("Default", "PhoneA", On_DefaultSM_PhoneAState_Updated);
		SetStateExitedDelegate ("Default", "PhoneA", On_DefaultSM_PhoneAState_Exited);

		SetStateEnteredDelegate ("Default", "PhoneB", On_DefaultSM_PhoneBState_Entered);
		SetStateUpdatedDelegate ("Default", "PhoneB", On_DefaultSM_PhoneBState_Updated);
		SetStateExitedDelegate ("Default", "PhoneB", On_DefaultSM_PhoneBState_Exited);

		SetStateEnteredDelegate ("Default", "PhoneC", On_DefaultSM_PhoneCState_Entered);
		SetStateUpdatedDelegate ("Default", "PhoneC", On_DefaultSM_PhoneCState_Updated);
		SetStateExitedDelegate ("Default", "PhoneC", On_DefaultSM_PhoneCState_Exited);

		// Without this registration the state machine never calls ApplyMovement, even when a
		// subclass overrides it.
		SetApplyMovementDelegate (ApplyMovement);
	}
}
