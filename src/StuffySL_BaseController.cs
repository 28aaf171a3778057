using System;
using UnityEngine;

///<summary>
///A component that is generated for every model controller by the toolchain.
///Provides all the animation and sound hookups for the model.
///</summary>
[AddComponentMenu("Sage/Game/Base/StuffySL_BaseController")]
public abstract class StuffySL_BaseController : SageController
{
	///<summary>
	///Checks if the DefaultSM state machine is currently active.
	///</summary>
	///<returns> True if the DefaultSM state machine is currently active, false if not.</returns>
	public bool Is_DefaultSM_Active ()
	{
		// Every member of this class addresses the state machine by the literal name "Default", so
		// renaming it in the asset breaks these calls.
		return IsStateMachineActive ("Default");
	}

	///<summary>
	///Gets the current state of DefaultSM state machine.
	///</summary>
	///<returns>The current state of DefaultSM state machine.</returns>
	public string Get_DefaultSM_CurrentState ()
	{
		// The game controller compares this value with "Idle" to gate taps, so state names must
		// match exactly.
		return GetStateMachineCurrentState ("Default");
	}

	///<summary>
	///Starts the DefaultSM state machine.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the default animation and the animations that drive the individual states.</param>
	public void Start_DefaultSM (float transitionTime)
	{
		StartStateMachine ("Default", transitionTime);
	}

	///<summary>
	///Stops the DefaultSM state machine.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to fade out the animations that drive the current state. The transition time currently does nothing.</param>
	public void Stop_DefaultSM (float transitionTime)
	{
		StopStateMachine ("Default", transitionTime);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Default state.
	///</summary>
	public void Transition_DefaultSM_DefaultState ()
	{
		// The first argument names the state machine and the second names its state, both called
		// "Default".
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
		// Idle is the state the game controller waits for before it accepts another tap.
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
	///Transitions the DefaultSM state machine to the Tap state.
	///</summary>
	public void Transition_DefaultSM_TapState ()
	{
		// Passing false means the Tap animation is not restarted if the state is already active.
		TransistionToState ("Default", "Tap", false);
	}

	///<summary>
	///Transitions the DefaultSM state machine to the Tap state.
	///</summary>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Transition_DefaultSM_TapState (bool allowStateRestart)
	{
		TransistionToState ("Default", "Tap", allowStateRestart);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Tap state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	public void Force_DefaultSM_TapState (float transitionTime)
	{
		ForceState ("Default", "Tap", transitionTime);
	}

	///<summary>
	///Forces the DefaultSM state machine to transition to the Tap state, overriding the built in transitions.
	///</summary>
	///<param name="transitionTime">The transition time the state machine will use to cross fade between the current animation and the animation state</param>
	///<param name="allowStateRestart">If set to true, the state animation will be restarted if it was already playing.</param>
	public void Force_DefaultSM_TapState (float transitionTime, bool allowStateRestart)
	{
		ForceState ("Default", "Tap", transitionTime, allowStateRestart);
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
	///Called when the DefaultSM has entered the Tap state.
	///</summary>
	protected virtual void On_DefaultSM_TapState_Entered ()
	{
	}

	///<summary>
	///Called every frame while the DefaultSM has is the Tap state.
	///</summary>
	///<param name="deltaTime">The time since last frame.</param>
	protected virtual void On_DefaultSM_TapState_Updated (float deltaTime)
	{
	}

	///<summary>
	///Called when the DefaultSM transition out of the Tap state.
	///</summary>
	protected virtual void On_DefaultSM_TapState_Exited ()
	{
	}

	///<summary>
	///Triggers the Brave state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "Brave").
	///</summary>
	public void Trigger_Brave ()
	{
		// Brave and CouchJump have triggers here but no states or hooks of those names in this
		// class.
		gameObject.SendMessage("Trigger", "Brave");
	}

	///<summary>
	///Triggers the CouchJump state transition on all state machines that are utilizing that transition.
	///This is equivilent to calling SendMessage("Trigger", "CouchJump").
	///</summary>
	public void Trigger_CouchJump ()
	{
		gameObject.SendMessage("Trigger", "CouchJump");
	}

	///<summary>
	///Moves and rotates the game object that the animation state machines are driving.
	///</summary>
	///<param name="movementAmount">The amount to move the game object.</param>
	///<param name="rotationAmount">The amount to rotate the game object.</param>
	///<param name="movementTarget">The GameObject to move.</param>
	public virtual bool ApplyMovement (Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
	{
		// Returning false tells the state machine this controller applied no movement itself.
		return false;
	}

	public override void Reset ()
	{
		base.Reset ();
		// This search includes library assets that are not placed in the scene; the first name
		// match, ignoring case, is used.
		SageLibraryAsset[] libraryAssetsInScene = (SageLibraryAsset[])UnityEngine.Object.FindObjectsOfTypeIncludingAssets (typeof(SageLibraryAsset));

		for (int i = 0; i < libraryAssetsInScene.Length; i++) {
			if (libraryAssetsInScene [i].name.Equals ("StuffySL", StringComparison.OrdinalIgnoreCase)) {
				libraryAsset = libraryAssetsInScene [i];
				break;
			}
		}
	}

	/// <summary>
	/// Hooks are registered in Start, so earlier state changes do not reach the virtual On_
	/// methods.
	/// </summary>
	protected virtual void Start ()
	{
		SetStateEnteredDelegate ("Default", "Default", On_DefaultSM_DefaultState_Entered);
		SetStateUpdatedDelegate ("Default", "Default", On_DefaultSM_DefaultState_Updated);
		SetStateExitedDelegate ("Default", "Default", On_DefaultSM_DefaultState_Exited);

		SetStateEnteredDelegate ("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate ("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate ("Default", "Idle", On_DefaultSM_IdleState_Exited);

		SetStateEnteredDelegate ("Default", "Tap", On_DefaultSM_TapState_Entered);
		SetStateUpdatedDelegate ("Default", "Tap", On_DefaultSM_TapState_Updated);
		SetStateExitedDelegate ("Default", "Tap", On_DefaultSM_TapState_Exited);

		SetApplyMovementDelegate (ApplyMovement);
	}
}
