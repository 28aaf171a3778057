/*
 * Typed wrappers around SageController's string-keyed API for a state machine called "Default"
 * with nine states. Properties read and write the float parameters "Speed" and "WagonStateFloat".
 * Every state has Transition and Force overloads, plus empty virtual Entered, Updated and Exited
 * hooks. Start registers those hooks as delegates, so a subclass overrides the hooks it needs, and
 * if it overrides Start it must call base.Start() or no hook is registered. Reset attaches the
 * library asset named "MinnieSL".
 */
using UnityEngine;
// If the SageLibraries namespace doesn't exist, then you need to cycle the Unity Editor window focus to allow the 
//  Sage Library Editor to do its work.
using SageLibraries;

/// <summary>
/// Lists the component under Sage/Game/Base in the Add Component menu.
/// </summary>
[AddComponentMenu("Sage/Game/Base/MinnieSL_BaseController")]
public abstract class MinnieSL_BaseController : SageController
{
	protected MinnieSL_BaseController() : base()
	{
	}
	/// <summary>
	/// The string "Speed" must match the parameter name in the library asset, because the getter
	/// and setter go through GetFloat and SetFloat by name.
	/// </summary>
	public virtual float Speed
	{
		get
		{
			return GetFloat("Speed");
		}
		set
		{
			SetFloat("Speed", value);
		}
	}
	/// <summary>
	/// Uses the same by-name access as Speed, with the key "WagonStateFloat".
	/// </summary>
	public virtual float WagonStateFloat
	{
		get
		{
			return GetFloat("WagonStateFloat");
		}
		set
		{
			SetFloat("WagonStateFloat", value);
		}
	}
	/// <summary>
	/// All state machine queries and commands in this class name the machine "Default".
	/// </summary>
	public bool Is_DefaultSM_Active()
	{
		return IsStateMachineActive("Default");
	}
	public string Get_DefaultSM_CurrentState()
	{
		return GetStateMachineCurrentState("Default");
	}
	public void Start_DefaultSM(float transitionTime)
	{
		StartStateMachine("Default", transitionTime);
	}
	public void Stop_DefaultSM(float transitionTime)
	{
		StopStateMachine("Default", transitionTime);
	}
	/// <summary>
	/// The overload without a flag passes false for allowStateRestart.
	/// </summary>
	public void Transition_DefaultSM_DefaultState()
	{
		TransistionToState("Default", "Default", false);
	}
	public void Transition_DefaultSM_DefaultState(bool allowStateRestart)
	{
		TransistionToState("Default", "Default", allowStateRestart);
	}
	/// <summary>
	/// Force calls take a caller-supplied transitionTime. Transition calls pass none.
	/// </summary>
	public void Force_DefaultSM_DefaultState(float transitionTime)
	{
		ForceState("Default", "Default", transitionTime, false);
	}
	public void Force_DefaultSM_DefaultState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Default", transitionTime, allowStateRestart);
	}
	/// <summary>
	/// The state-name strings here must match the ones Start registers, or the hooks for that state
	/// never run.
	/// </summary>
	public void Transition_DefaultSM_IdleState()
	{
		TransistionToState("Default", "Idle", false);
	}
	public void Transition_DefaultSM_IdleState(bool allowStateRestart)
	{
		TransistionToState("Default", "Idle", allowStateRestart);
	}
	public void Force_DefaultSM_IdleState(float transitionTime)
	{
		ForceState("Default", "Idle", transitionTime, false);
	}
	public void Force_DefaultSM_IdleState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Idle", transitionTime, allowStateRestart);
	}
	public void Transition_DefaultSM_IntroState()
	{
		TransistionToState("Default", "Intro", false);
	}
	public void Transition_DefaultSM_IntroState(bool allowStateRestart)
	{
		TransistionToState("Default", "Intro", allowStateRestart);
	}
	public void Force_DefaultSM_IntroState(float transitionTime)
	{
		ForceState("Default", "Intro", transitionTime, false);
	}
	public void Force_DefaultSM_IntroState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Intro", transitionTime, allowStateRestart);
	}
	/// <summary>
	/// Each state follows the same four-method pattern: two Transition overloads and two Force
	/// overloads, all calling into the "Default" machine.
	/// </summary>
	public void Transition_DefaultSM_WagonHopOffState()
	{
		TransistionToState("Default", "WagonHopOff", false);
	}
	public void Transition_DefaultSM_WagonHopOffState(bool allowStateRestart)
	{
		TransistionToState("Default", "WagonHopOff", allowStateRestart);
	}
	public void Force_DefaultSM_WagonHopOffState(float transitionTime)
	{
		ForceState("Default", "WagonHopOff", transitionTime, false);
	}
	public void Force_DefaultSM_WagonHopOffState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "WagonHopOff", transitionTime, allowStateRestart);
	}
	public void Transition_DefaultSM_WagonLeftState()
	{
		TransistionToState("Default", "WagonLeft", false);
	}
	public void Transition_DefaultSM_WagonLeftState(bool allowStateRestart)
	{
		TransistionToState("Default", "WagonLeft", allowStateRestart);
	}
	public void Force_DefaultSM_WagonLeftState(float transitionTime)
	{
		ForceState("Default", "WagonLeft", transitionTime, false);
	}
	public void Force_DefaultSM_WagonLeftState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "WagonLeft", transitionTime, allowStateRestart);
	}
	/// <summary>
	/// WagonLeft and WagonRight are separate states of the same machine, each with its own wrappers
	/// and hooks.
	/// </summary>
	public void Transition_DefaultSM_WagonRightState()
	{
		TransistionToState("Default", "WagonRight", false);
	}
	public void Transition_DefaultSM_WagonRightState(bool allowStateRestart)
	{
		TransistionToState("Default", "WagonRight", allowStateRestart);
	}
	public void Force_DefaultSM_WagonRightState(float transitionTime)
	{
		ForceState("Default", "WagonRight", transitionTime, false);
	}
	public void Force_DefaultSM_WagonRightState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "WagonRight", transitionTime, allowStateRestart);
	}
	public void Transition_DefaultSM_WagonSitState()
	{
		TransistionToState("Default", "WagonSit", false);
	}
	public void Transition_DefaultSM_WagonSitState(bool allowStateRestart)
	{
		TransistionToState("Default", "WagonSit", allowStateRestart);
	}
	public void Force_DefaultSM_WagonSitState(float transitionTime)
	{
		ForceState("Default", "WagonSit", transitionTime, false);
	}
	public void Force_DefaultSM_WagonSitState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "WagonSit", transitionTime, allowStateRestart);
	}
	public void Transition_DefaultSM_WalkState()
	{
		TransistionToState("Default", "Walk", false);
	}
	public void Transition_DefaultSM_WalkState(bool allowStateRestart)
	{
		TransistionToState("Default", "Walk", allowStateRestart);
	}
	public void Force_DefaultSM_WalkState(float transitionTime)
	{
		ForceState("Default", "Walk", transitionTime, false);
	}
	public void Force_DefaultSM_WalkState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "Walk", transitionTime, allowStateRestart);
	}
	/// <summary>
	/// WateringCan is the last of the nine states. Its wrappers follow the same pattern, with
	/// allowStateRestart defaulting to false.
	/// </summary>
	public void Transition_DefaultSM_WateringCanState()
	{
		TransistionToState("Default", "WateringCan", false);
	}
	public void Transition_DefaultSM_WateringCanState(bool allowStateRestart)
	{
		TransistionToState("Default", "WateringCan", allowStateRestart);
	}
	public void Force_DefaultSM_WateringCanState(float transitionTime)
	{
		ForceState("Default", "WateringCan", transitionTime, false);
	}
	public void Force_DefaultSM_WateringCanState(float transitionTime, bool allowStateRestart)
	{
		ForceState("Default", "WateringCan", transitionTime, allowStateRestart);
	}
	/// <summary>
	/// Empty hook. Start binds it to the Default state's entry, so an override runs whenever that
	/// state is entered.
	/// </summary>
	protected virtual void On_DefaultSM_DefaultState_Entered()
	{
	}
	/// <summary>
	/// Updated hooks receive a deltaTime argument from the delegate registered in Start.
	/// </summary>
	protected virtual void On_DefaultSM_DefaultState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_DefaultState_Exited()
	{
	}
	protected virtual void On_DefaultSM_IdleState_Entered()
	{
	}
	protected virtual void On_DefaultSM_IdleState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_IdleState_Exited()
	{
	}
	protected virtual void On_DefaultSM_IntroState_Entered()
	{
	}
	protected virtual void On_DefaultSM_IntroState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_IntroState_Exited()
	{
	}
	protected virtual void On_DefaultSM_WagonHopOffState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WagonHopOffState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WagonHopOffState_Exited()
	{
	}
	protected virtual void On_DefaultSM_WagonLeftState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WagonLeftState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WagonLeftState_Exited()
	{
	}
	protected virtual void On_DefaultSM_WagonRightState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WagonRightState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WagonRightState_Exited()
	{
	}
	protected virtual void On_DefaultSM_WagonSitState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WagonSitState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WagonSitState_Exited()
	{
	}
	protected virtual void On_DefaultSM_WalkState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WalkState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WalkState_Exited()
	{
	}
	/// <summary>
	/// Like every other hook in this class, the WateringCan hooks do nothing until a subclass
	/// overrides them.
	/// </summary>
	protected virtual void On_DefaultSM_WateringCanState_Entered()
	{
	}
	protected virtual void On_DefaultSM_WateringCanState_Updated(float deltaTime)
	{
	}
	protected virtual void On_DefaultSM_WateringCanState_Exited()
	{
	}
	/// <summary>
	/// SendMessage calls a method named "Trigger" on every component of this GameObject, passing
	/// the trigger name as a string. With Unity's default options it logs an error if no component
	/// receives it.
	/// </summary>
	public void Trigger_Wagon()
	{
		gameObject.SendMessage("Trigger", "Wagon");
	}
	public void Trigger_WateringCan()
	{
		gameObject.SendMessage("Trigger", "WateringCan");
	}
	// This stub method may be overridden with your own custom code. If the custom
	//  method implementation returns False, then the default code will be executed to move the
	//  GameObject instead. We don't currently have a way to preserve user code in this foreign mono-behavior so
	//  we don't have a good way to use if statements in this specific situation. 
	public virtual bool ApplyMovement(Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
	{
		return false;
	}
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset. After the base reset,
	/// this picks the first SageLibraryAsset whose name equals "MinnieSL", ignoring case. If none
	/// is found, libraryAsset keeps whatever base.Reset left.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		SageLibraryAsset[] libraries = (SageLibraryAsset[])UnityEngine.Object.FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));
		foreach (SageLibraryAsset library in libraries)
		{
			if (library.name.Equals("MinnieSL", System.StringComparison.CurrentCultureIgnoreCase))
			{
				libraryAsset = library;
				break;
			}
		}
	}
	/// <summary>
	/// Registers 27 delegates, three hooks for each of the nine states, plus the movement delegate.
	/// </summary>
	protected virtual void Start()
	{
		// Each hook is bound by machine and state name. Because the bound methods are virtual,
		// subclass overrides are what actually get called.
		SetStateEnteredDelegate("Default", "Default", On_DefaultSM_DefaultState_Entered);
		SetStateUpdatedDelegate("Default", "Default", On_DefaultSM_DefaultState_Updated);
		SetStateExitedDelegate("Default", "Default", On_DefaultSM_DefaultState_Exited);
		SetStateEnteredDelegate("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate("Default", "Idle", On_DefaultSM_IdleState_Exited);
		SetStateEnteredDelegate("Default", "Intro", On_DefaultSM_IntroState_Entered);
		SetStateUpdatedDelegate("Default", "Intro", On_DefaultSM_IntroState_Updated);
		SetStateExitedDelegate("Default", "Intro", On_DefaultSM_IntroState_Exited);
		SetStateEnteredDelegate("Default", "WagonHopOff", On_DefaultSM_WagonHopOffState_Entered);
		SetStateUpdatedDelegate("Default", "WagonHopOff", On_DefaultSM_WagonHopOffState_Updated);
		SetStateExitedDelegate("Default", "WagonHopOff", On_DefaultSM_WagonHopOffState_Exited);
		SetStateEnteredDelegate("Default", "WagonLeft", On_DefaultSM_WagonLeftState_Entered);
		SetStateUpdatedDelegate("Default", "WagonLeft", On_DefaultSM_WagonLeftState_Updated);
		SetStateExitedDelegate("Default", "WagonLeft", On_DefaultSM_WagonLeftState_Exited);
		SetStateEnteredDelegate("Default", "WagonRight", On_DefaultSM_WagonRightState_Entered);
		SetStateUpdatedDelegate("Default", "WagonRight", On_DefaultSM_WagonRightState_Updated);
		SetStateExitedDelegate("Default", "WagonRight", On_DefaultSM_WagonRightState_Exited);
		SetStateEnteredDelegate("Default", "WagonSit", On_DefaultSM_WagonSitState_Entered);
		SetStateUpdatedDelegate("Default", "WagonSit", On_DefaultSM_WagonSitState_Updated);
		SetStateExitedDelegate("Default", "WagonSit", On_DefaultSM_WagonSitState_Exited);
		SetStateEnteredDelegate("Default", "Walk", On_DefaultSM_WalkState_Entered);
		SetStateUpdatedDelegate("Default", "Walk", On_DefaultSM_WalkState_Updated);
		SetStateExitedDelegate("Default", "Walk", On_DefaultSM_WalkState_Exited);
		SetStateEnteredDelegate("Default", "WateringCan", On_DefaultSM_WateringCanState_Entered);
		SetStateUpdatedDelegate("Default", "WateringCan", On_DefaultSM_WateringCanState_Updated);
		SetStateExitedDelegate("Default", "WateringCan", On_DefaultSM_WateringCanState_Exited);
		// Lets an ApplyMovement override take over movement whenever it returns true.
		SetApplyMovementDelegate(ApplyMovement);
	}
}
