/*
 * Gives a generic state-machine controller base typed members for one library. It exposes two
 * float parameters that are read and written by name, and a "Default" state machine with nine
 * states: BallAnim, Idle, Intro, OpenFridge, SofaAnim, Soup, StarLightAnim, Stove and Walk. Each
 * state gets transition and force helpers that pass fixed string names to the base, plus three
 * empty virtual hooks for subclasses to override. Start registers those hooks and ApplyMovement as
 * delegates with the base, and Reset picks the library asset by name. Until Start runs, this class
 * has registered none of the hooks.
 */
using System;
using UnityEngine;

/// <summary>
/// This class should not be modified and is used to hook Sage methods to your controller.
/// </summary>
[AddComponentMenu("Sage/Game/Base/MickeySL_BaseController")]
public abstract class MickeySL_BaseController : SageController {
	/// <summary>
	/// Both properties forward to the base's float storage under a literal name, so renaming a
	/// parameter means editing the string here in both the getter and the setter.
	/// </summary>
	public virtual float Default { get { return GetFloat("Default"); } set { SetFloat("Default", value); } }
	public virtual float Speed { get { return GetFloat("Speed"); } set { SetFloat("Speed", value); } }
    /// <summary>
    /// Every state-machine helper passes the same machine name "Default"; the query, start and stop
    /// calls are plain pass-throughs to the base.
    /// </summary>
    public bool Is_DefaultSM_Active() { return IsStateMachineActive("Default"); }
	public string Get_DefaultSM_CurrentState() { return GetStateMachineCurrentState("Default"); }
	public void Start_DefaultSM(float transitionTime) { StartStateMachine("Default", transitionTime); }
	public void Stop_DefaultSM(float transitionTime) { StopStateMachine("Default", transitionTime); }
	/// <summary>
	/// The overload without a flag is the same as calling the bool overload with false, so callers
	/// get allowStateRestart false unless they ask otherwise.
	/// </summary>
	public void Transition_DefaultSM_BallAnimState() { TransistionToState("Default", "BallAnim", false); }
	public void Transition_DefaultSM_BallAnimState(bool allowStateRestart) { TransistionToState("Default", "BallAnim", allowStateRestart); }
	/// <summary>
	/// Force differs from Transition by also taking a transitionTime; the single-argument overload
	/// again passes false for allowStateRestart.
	/// </summary>
	public void Force_DefaultSM_BallAnimState(float transitionTime) { ForceState("Default", "BallAnim", transitionTime, false); }
	public void Force_DefaultSM_BallAnimState(float transitionTime, bool allowStateRestart) { ForceState("Default", "BallAnim", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_IdleState() { TransistionToState("Default", "Idle", false); }
	public void Transition_DefaultSM_IdleState(bool allowStateRestart) { TransistionToState("Default", "Idle", allowStateRestart); }
	public void Force_DefaultSM_IdleState(float transitionTime) { ForceState("Default", "Idle", transitionTime, false); }
	public void Force_DefaultSM_IdleState(float transitionTime, bool allowStateRestart) { ForceState("Default", "Idle", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_IntroState() { TransistionToState("Default", "Intro", false); }
	public void Transition_DefaultSM_IntroState(bool allowStateRestart) { TransistionToState("Default", "Intro", allowStateRestart); }
	public void Force_DefaultSM_IntroState(float transitionTime) { ForceState("Default", "Intro", transitionTime, false); }
	public void Force_DefaultSM_IntroState(float transitionTime, bool allowStateRestart) { ForceState("Default", "Intro", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_OpenFridgeState() { TransistionToState("Default", "OpenFridge", false); }
	public void Transition_DefaultSM_OpenFridgeState(bool allowStateRestart) { TransistionToState("Default", "OpenFridge", allowStateRestart); }
	public void Force_DefaultSM_OpenFridgeState(float transitionTime) { ForceState("Default", "OpenFridge", transitionTime, false); }
	public void Force_DefaultSM_OpenFridgeState(float transitionTime, bool allowStateRestart) { ForceState("Default", "OpenFridge", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_SofaAnimState() { TransistionToState("Default", "SofaAnim", false); }
	public void Transition_DefaultSM_SofaAnimState(bool allowStateRestart) { TransistionToState("Default", "SofaAnim", allowStateRestart); }
	public void Force_DefaultSM_SofaAnimState(float transitionTime) { ForceState("Default", "SofaAnim", transitionTime, false); }
	public void Force_DefaultSM_SofaAnimState(float transitionTime, bool allowStateRestart) { ForceState("Default", "SofaAnim", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_SoupState() { TransistionToState("Default", "Soup", false); }
	public void Transition_DefaultSM_SoupState(bool allowStateRestart) { TransistionToState("Default", "Soup", allowStateRestart); }
	public void Force_DefaultSM_SoupState(float transitionTime) { ForceState("Default", "Soup", transitionTime, false); }
	public void Force_DefaultSM_SoupState(float transitionTime, bool allowStateRestart) { ForceState("Default", "Soup", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_StarLightAnimState() { TransistionToState("Default", "StarLightAnim", false); }
	public void Transition_DefaultSM_StarLightAnimState(bool allowStateRestart) { TransistionToState("Default", "StarLightAnim", allowStateRestart); }
	public void Force_DefaultSM_StarLightAnimState(float transitionTime) { ForceState("Default", "StarLightAnim", transitionTime, false); }
	public void Force_DefaultSM_StarLightAnimState(float transitionTime, bool allowStateRestart) { ForceState("Default", "StarLightAnim", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_StoveState() { TransistionToState("Default", "Stove", false); }
	public void Transition_DefaultSM_StoveState(bool allowStateRestart) { TransistionToState("Default", "Stove", allowStateRestart); }
	public void Force_DefaultSM_StoveState(float transitionTime) { ForceState("Default", "Stove", transitionTime, false); }
	public void Force_DefaultSM_StoveState(float transitionTime, bool allowStateRestart) { ForceState("Default", "Stove", transitionTime, allowStateRestart); }
	public void Transition_DefaultSM_WalkState() { TransistionToState("Default", "Walk", false); }
	public void Transition_DefaultSM_WalkState(bool allowStateRestart) { TransistionToState("Default", "Walk", allowStateRestart); }
	public void Force_DefaultSM_WalkState(float transitionTime) { ForceState("Default", "Walk", transitionTime, false); }
	public void Force_DefaultSM_WalkState(float transitionTime, bool allowStateRestart) { ForceState("Default", "Walk", transitionTime, allowStateRestart); }
	/// <summary>
	/// These hooks do nothing here and run only because Start hands them to the base as delegates;
	/// the Updated variants receive whatever deltaTime the base supplies.
	/// </summary>
	protected virtual void On_DefaultSM_BallAnimState_Entered() {}
	protected virtual void On_DefaultSM_BallAnimState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_BallAnimState_Exited() {}
	protected virtual void On_DefaultSM_IdleState_Entered() {}
	protected virtual void On_DefaultSM_IdleState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_IdleState_Exited() {}
	protected virtual void On_DefaultSM_IntroState_Entered() {}
	protected virtual void On_DefaultSM_IntroState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_IntroState_Exited() {}
	protected virtual void On_DefaultSM_OpenFridgeState_Entered() {}
	protected virtual void On_DefaultSM_OpenFridgeState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_OpenFridgeState_Exited() {}
	protected virtual void On_DefaultSM_SofaAnimState_Entered() {}
	protected virtual void On_DefaultSM_SofaAnimState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_SofaAnimState_Exited() {}
	protected virtual void On_DefaultSM_SoupState_Entered() {}
	protected virtual void On_DefaultSM_SoupState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_SoupState_Exited() {}
	protected virtual void On_DefaultSM_StarLightAnimState_Entered() {}
	protected virtual void On_DefaultSM_StarLightAnimState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_StarLightAnimState_Exited() {}
	protected virtual void On_DefaultSM_StoveState_Entered() {}
	protected virtual void On_DefaultSM_StoveState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_StoveState_Exited() {}
	protected virtual void On_DefaultSM_WalkState_Entered() {}
	protected virtual void On_DefaultSM_WalkState_Updated(float deltaTime) {}
	protected virtual void On_DefaultSM_WalkState_Exited() {}
/// <summary>
/// Each Trigger_ method calls SendMessage on its own GameObject with the method name "Trigger" and
/// a fixed string. Every component on that object with a matching Trigger method receives it, and
/// Unity's default options log an error if none does. The trigger names, such as SofaJump,
/// ThrowBall and TouchStarLight, are not the state names above.
/// </summary>
public void Trigger_OpenFridge() {
		gameObject.SendMessage("Trigger", "OpenFridge");
	}
public void Trigger_SofaJump() {
		gameObject.SendMessage("Trigger", "SofaJump");
	}
public void Trigger_Soup() {
		gameObject.SendMessage("Trigger", "Soup");
	}
public void Trigger_Stove() {
		gameObject.SendMessage("Trigger", "Stove");
	}
public void Trigger_ThrowBall() {
		gameObject.SendMessage("Trigger", "ThrowBall");
	}
public void Trigger_TouchStarLight() {
		gameObject.SendMessage("Trigger", "TouchStarLight");
	}

	/// <summary>
	/// The default ignores its arguments and returns false. Start registers this method through
	/// SetApplyMovementDelegate, so overriding it is how a subclass handles what the base passes
	/// through that delegate.
	/// </summary>
	public virtual bool ApplyMovement (Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget) {
		return false;
	}

	/// <summary>
	/// base.Reset runs first, so the lookup below has the last word on libraryAsset. If no asset
	/// matches, libraryAsset keeps whatever base.Reset left in it.
	/// </summary>
	public override void Reset() {
		base.Reset();

		// This lookup includes assets as well as objects in the scene, so a library asset that is
		// not placed in any scene can still be found.
		SageLibraryAsset[] selectedAssets = (SageLibraryAsset[])FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));
		for(int i = 0; i < selectedAssets.Length; i++) {
			// The match ignores case under the current culture: an asset named "mickeysl" is
			// accepted. The first match wins, and the break stops any later asset with the same
			// name from replacing it.
			if(selectedAssets[i].name.Equals("MickeySL", StringComparison.CurrentCultureIgnoreCase)) {
				this.libraryAsset = selectedAssets[i];
				break;
			}
		}
	}

	/// <summary>
	/// Start is protected virtual, so a subclass override must call base.Start. Otherwise none of
	/// the 27 state hooks or the movement delegate are registered, and the overridden hooks never
	/// run.
	/// </summary>
	protected virtual void Start() {

		// Each group of three binds Entered, Updated and Exited for one state. A delegate made
		// from a virtual method on this binds to the most derived override, so subclass versions
		// are the ones that get called.
		SetStateEnteredDelegate("Default", "BallAnim", On_DefaultSM_BallAnimState_Entered);
		SetStateUpdatedDelegate("Default", "BallAnim", On_DefaultSM_BallAnimState_Updated);
		SetStateExitedDelegate("Default", "BallAnim", On_DefaultSM_BallAnimState_Exited);

		SetStateEnteredDelegate("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate("Default", "Idle", On_DefaultSM_IdleState_Exited);

		SetStateEnteredDelegate("Default", "Intro", On_DefaultSM_IntroState_Entered);
		SetStateUpdatedDelegate("Default", "Intro", On_DefaultSM_IntroState_Updated);
		SetStateExitedDelegate("Default", "Intro", On_DefaultSM_IntroState_Exited);

		SetStateEnteredDelegate("Default", "OpenFridge", On_DefaultSM_OpenFridgeState_Entered);
		SetStateUpdatedDelegate("Default", "OpenFridge", On_DefaultSM_OpenFridgeState_Updated);
		SetStateExitedDelegate("Default", "OpenFridge", On_DefaultSM_OpenFridgeState_Exited);

		SetStateEnteredDelegate("Default", "SofaAnim", On_DefaultSM_SofaAnimState_Entered);
		SetStateUpdatedDelegate("Default", "SofaAnim", On_DefaultSM_SofaAnimState_Updated);
		SetStateExitedDelegate("Default", "SofaAnim", On_DefaultSM_SofaAnimState_Exited);

		SetStateEnteredDelegate("Default", "Soup", On_DefaultSM_SoupState_Entered);
		SetStateUpdatedDelegate("Default", "Soup", On_DefaultSM_SoupState_Updated);
		SetStateExitedDelegate("Default", "Soup", On_DefaultSM_SoupState_Exited);

		SetStateEnteredDelegate("Default", "StarLightAnim", On_DefaultSM_StarLightAnimState_Entered);
		SetStateUpdatedDelegate("Default", "StarLightAnim", On_DefaultSM_StarLightAnimState_Updated);
		SetStateExitedDelegate("Default", "StarLightAnim", On_DefaultSM_StarLightAnimState_Exited);

		SetStateEnteredDelegate("Default", "Stove", On_DefaultSM_StoveState_Entered);
		SetStateUpdatedDelegate("Default", "Stove", On_DefaultSM_StoveState_Updated);
		SetStateExitedDelegate("Default", "Stove", On_DefaultSM_StoveState_Exited);

		SetStateEnteredDelegate("Default", "Walk", On_DefaultSM_WalkState_Entered);
		SetStateUpdatedDelegate("Default", "Walk", On_DefaultSM_WalkState_Updated);
		SetStateExitedDelegate("Default", "Walk", On_DefaultSM_WalkState_Exited);

		// ApplyMovement is registered after the state hooks and, like them, resolves to a subclass
		// override if one exists.
		SetApplyMovementDelegate(this.ApplyMovement);
	}
}
