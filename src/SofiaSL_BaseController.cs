using System;
using UnityEngine;


/// <summary>
/// Provides an API for accessing the <see cref="Game/Sage/Instances/Sofia-0/Sage_SofiaSL_Controller">SofiaSL Controller</see>.
/// </summary>
[AddComponentMenu("Sage/Game/Base/SofiaSL_BaseController")]
public abstract class SofiaSL_BaseController : SageController
{
	#region State Machine State API

	/// <summary>
	/// Checks whether the <see cref="Default">Default</see> state machine is active.
	/// </summary>
	/// <returns><b>true</b> if the state machine is active; <b>false</b> otherwise.</returns>
	public bool Is_DefaultSM_Active ()
	{
		// "Default" is the name of the state machine, not a state. Every method in this region
		// targets that one machine.
		return IsStateMachineActive("Default");
	}

	/// <summary>
	/// Gets the name of the current state of the <see cref="Default">Default</see> state machine.
	/// </summary>
	/// <returns>The name of the current state, or an empty string if the state machine is not active.</returns>
	public string Get_DefaultSM_CurrentState ()
	{
		// An empty string is returned, not null, when the machine is not active. Callers should
		// test for the empty string.
		return GetStateMachineCurrentState("Default");
	}

	/// <summary>
	/// Starts the <see cref="Default">Default</see> state machine.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Start_DefaultSM (float transitionTime)
	{
		// The transition time is in seconds. For example, 0.25 blends over a quarter of a second.
		StartStateMachine("Default", transitionTime);
	}

	/// <summary>
	/// Stops the <see cref="Default">Default</see> state machine.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Stop_DefaultSM (float transitionTime)
	{
		// The transition time here is in seconds, as in Start_DefaultSM.
		StopStateMachine("Default", transitionTime);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="BedIdle">BedIdle</see> state.
	/// </summary>
	public void Transition_DefaultSM_BedIdleState ()
	{
		// Passing false means a call made while already in BedIdle does not restart the state.
		TransistionToState("Default", "BedIdle", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="BedIdle">BedIdle</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="BedIdle">BedIdle</see> state when
	/// this is called).
	/// </param>
	public void Transition_DefaultSM_BedIdleState (bool allowStateRestart)
	{
		// When this is true and the machine is already in BedIdle, the state restarts and its exit
		// and enter hooks would be expected to run again.
		TransistionToState("Default", "BedIdle", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="BedIdle">BedIdle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_BedIdleState (float transitionTime)
	{
		// Unlike the Transition_ form, this call takes an explicit blend time. Restart is passed
		// as false, so repeating it while in BedIdle does not restart the state.
		ForceState("Default", "BedIdle", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="BedIdle">BedIdle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="BedIdle">BedIdle</see> state when
	/// this is called).
	/// </param>
	public void Force_DefaultSM_BedIdleState (float transitionTime, bool allowStateRestart)
	{
		// This is the same as the overload above, but it lets the caller choose whether to restart
		// the state.
		ForceState("Default", "BedIdle", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Clap">Clap</see> state.
	/// </summary>
	public void Transition_DefaultSM_ClapState ()
	{
		// Restart is false, so a repeated call while clapping does not restart the clap.
		TransistionToState("Default", "Clap", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Clap">Clap</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Clap">Clap</see> state when this is
	/// called).
	/// </param>
	public void Transition_DefaultSM_ClapState (bool allowStateRestart)
	{
		// Pass true to replay the clap when it is already playing.
		TransistionToState("Default", "Clap", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Clap">Clap</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_ClapState (float transitionTime)
	{
		// Restart is false here as well. The blend time is in seconds.
		ForceState("Default", "Clap", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Clap">Clap</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Clap">Clap</see> state when this is
	/// called).
	/// </param>
	public void Force_DefaultSM_ClapState (float transitionTime, bool allowStateRestart)
	{
		// This overload gives the caller control of both the blend time and the restart.
		ForceState("Default", "Clap", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Default">Default</see> state.
	/// </summary>
	public void Transition_DefaultSM_DefaultState ()
	{
		// The machine and the target state share the name "Default".
		TransistionToState("Default", "Default", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Default">Default</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Default">Default</see> state when
	/// this is called).
	/// </param>
	public void Transition_DefaultSM_DefaultState (bool allowStateRestart)
	{
		// Restart applies only when the current state is already Default.
		TransistionToState("Default", "Default", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Default">Default</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DefaultState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "Default", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Default">Default</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Default">Default</see> state when
	/// this is called).
	/// </param>
	public void Force_DefaultSM_DefaultState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "Default", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollIdle">DollIdle</see> state.
	/// </summary>
	public void Transition_DefaultSM_DollIdleState ()
	{
		// Restart is false.
		TransistionToState("Default", "DollIdle", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollIdle">DollIdle</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollIdle">DollIdle</see> state when
	/// this is called).
	/// </param>
	public void Transition_DefaultSM_DollIdleState (bool allowStateRestart)
	{
		// Pass true to restart DollIdle when it is already current.
		TransistionToState("Default", "DollIdle", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollIdle">DollIdle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DollIdleState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "DollIdle", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollIdle">DollIdle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollIdle">DollIdle</see> state when
	/// this is called).
	/// </param>
	public void Force_DefaultSM_DollIdleState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "DollIdle", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayA">DollPlayA</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_DollPlayAState ()
	{
		// Restart is false.
		TransistionToState("Default", "DollPlayA", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayA">DollPlayA</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayA">DollPlayA</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_DollPlayAState (bool allowStateRestart)
	{
		// Pass true to restart DollPlayA when it is already current.
		TransistionToState("Default", "DollPlayA", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayA">DollPlayA</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DollPlayAState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "DollPlayA", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayA">DollPlayA</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayA">DollPlayA</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_DollPlayAState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "DollPlayA", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayB">DollPlayB</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_DollPlayBState ()
	{
		// Restart is false.
		TransistionToState("Default", "DollPlayB", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayB">DollPlayB</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayB">DollPlayB</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_DollPlayBState (bool allowStateRestart)
	{
		// Pass true to restart DollPlayB when it is already current.
		TransistionToState("Default", "DollPlayB", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayB">DollPlayB</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DollPlayBState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "DollPlayB", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayB">DollPlayB</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayB">DollPlayB</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_DollPlayBState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "DollPlayB", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayC">DollPlayC</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_DollPlayCState ()
	{
		// Restart is false.
		TransistionToState("Default", "DollPlayC", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayC">DollPlayC</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayC">DollPlayC</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_DollPlayCState (bool allowStateRestart)
	{
		// Pass true to restart DollPlayC when it is already current.
		TransistionToState("Default", "DollPlayC", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayC">DollPlayC</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DollPlayCState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "DollPlayC", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayC">DollPlayC</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayC">DollPlayC</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_DollPlayCState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "DollPlayC", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayD">DollPlayD</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_DollPlayDState ()
	{
		// Restart is false.
		TransistionToState("Default", "DollPlayD", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="DollPlayD">DollPlayD</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayD">DollPlayD</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_DollPlayDState (bool allowStateRestart)
	{
		// Pass true to restart DollPlayD when it is already current.
		TransistionToState("Default", "DollPlayD", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayD">DollPlayD</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_DollPlayDState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "DollPlayD", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="DollPlayD">DollPlayD</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="DollPlayD">DollPlayD</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_DollPlayDState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "DollPlayD", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="GetOffBed">GetOffBed</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_GetOffBedState ()
	{
		// Restart is false.
		TransistionToState("Default", "GetOffBed", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="GetOffBed">GetOffBed</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="GetOffBed">GetOffBed</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_GetOffBedState (bool allowStateRestart)
	{
		// Pass true to restart GetOffBed when it is already current.
		TransistionToState("Default", "GetOffBed", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="GetOffBed">GetOffBed</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_GetOffBedState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "GetOffBed", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="GetOffBed">GetOffBed</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="GetOffBed">GetOffBed</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_GetOffBedState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "GetOffBed", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="GetOnBed">GetOnBed</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_GetOnBedState ()
	{
		// Restart is false.
		TransistionToState("Default", "GetOnBed", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="GetOnBed">GetOnBed</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="GetOnBed">GetOnBed</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_GetOnBedState (bool allowStateRestart)
	{
		// Pass true to restart GetOnBed when it is already current.
		TransistionToState("Default", "GetOnBed", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="GetOnBed">GetOnBed</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_GetOnBedState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "GetOnBed", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="GetOnBed">GetOnBed</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="GetOnBed">GetOnBed</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_GetOnBedState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "GetOnBed", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="HideAndSeek">HideAndSeek</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_HideAndSeekState ()
	{
		// Restart is false.
		TransistionToState("Default", "HideAndSeek", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="HideAndSeek">HideAndSeek</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="HideAndSeek">HideAndSeek</see>
	/// state when this is called).
	/// </param>
	public void Transition_DefaultSM_HideAndSeekState (bool allowStateRestart)
	{
		// Pass true to restart HideAndSeek when it is already current.
		TransistionToState("Default", "HideAndSeek", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="HideAndSeek">HideAndSeek</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_HideAndSeekState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "HideAndSeek", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="HideAndSeek">HideAndSeek</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="HideAndSeek">HideAndSeek</see>
	/// state when this is called).
	/// </param>
	public void Force_DefaultSM_HideAndSeekState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "HideAndSeek", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Idle">Idle</see> state.
	/// </summary>
	public void Transition_DefaultSM_IdleState ()
	{
		// Restart is false.
		TransistionToState("Default", "Idle", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Idle">Idle</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Idle">Idle</see> state when this
	/// is called).
	/// </param>
	public void Transition_DefaultSM_IdleState (bool allowStateRestart)
	{
		// Pass true to restart Idle when it is already current.
		TransistionToState("Default", "Idle", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Idle">Idle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_IdleState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "Idle", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Idle">Idle</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Idle">Idle</see> state when this
	/// is called).
	/// </param>
	public void Force_DefaultSM_IdleState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "Idle", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="JumpLoop">JumpLoop</see> state.
	/// </summary>
	public void Transition_DefaultSM_JumpLoopState ()
	{
		// Restart is false, so a looping jump already in progress carries on unchanged.
		TransistionToState("Default", "JumpLoop", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="JumpLoop">JumpLoop</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="JumpLoop">JumpLoop</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_JumpLoopState (bool allowStateRestart)
	{
		// Pass true to restart JumpLoop from the beginning.
		TransistionToState("Default", "JumpLoop", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="JumpLoop">JumpLoop</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_JumpLoopState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "JumpLoop", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="JumpLoop">JumpLoop</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="JumpLoop">JumpLoop</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_JumpLoopState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "JumpLoop", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Talk">Talk</see> state.
	/// </summary>
	public void Transition_DefaultSM_TalkState ()
	{
		// Restart is false.
		TransistionToState("Default", "Talk", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Talk">Talk</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Talk">Talk</see> state when this
	/// is called).
	/// </param>
	public void Transition_DefaultSM_TalkState (bool allowStateRestart)
	{
		// Pass true to restart Talk when it is already current.
		TransistionToState("Default", "Talk", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Talk">Talk</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_TalkState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "Talk", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Talk">Talk</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Talk">Talk</see> state when this
	/// is called).
	/// </param>
	public void Force_DefaultSM_TalkState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "Talk", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Walking">Walking</see> state.
	/// </summary>
	public void Transition_DefaultSM_WalkingState ()
	{
		// Restart is false.
		TransistionToState("Default", "Walking", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="Walking">Walking</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Walking">Walking</see> state when
	/// this is called).
	/// </param>
	public void Transition_DefaultSM_WalkingState (bool allowStateRestart)
	{
		// Pass true to restart Walking when it is already current.
		TransistionToState("Default", "Walking", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Walking">Walking</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_WalkingState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "Walking", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="Walking">Walking</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="Walking">Walking</see> state when
	/// this is called).
	/// </param>
	public void Force_DefaultSM_WalkingState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "Walking", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandCast">WandCast</see>
	/// state.
	/// </summary>
	public void Transition_DefaultSM_WandCastState ()
	{
		// Restart is false, so a cast already playing is not replayed.
		TransistionToState("Default", "WandCast", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandCast">WandCast</see>
	/// state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandCast">WandCast</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_WandCastState (bool allowStateRestart)
	{
		// Pass true to replay WandCast when it is already current.
		TransistionToState("Default", "WandCast", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandCast">WandCast</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_WandCastState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "WandCast", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandCast">WandCast</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandCast">WandCast</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_WandCastState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "WandCast", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandDown">WandDown</see> state.
	/// </summary>
	public void Transition_DefaultSM_WandDownState ()
	{
		// Restart is false.
		TransistionToState("Default", "WandDown", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandDown">WandDown</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandDown">WandDown</see> state
	/// when this is called).
	/// </param>
	public void Transition_DefaultSM_WandDownState (bool allowStateRestart)
	{
		// Pass true to restart WandDown when it is already current.
		TransistionToState("Default", "WandDown", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandDown">WandDown</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_WandDownState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "WandDown", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandDown">WandDown</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandDown">WandDown</see> state
	/// when this is called).
	/// </param>
	public void Force_DefaultSM_WandDownState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "WandDown", transitionTime, allowStateRestart);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandUp">WandUp</see> state.
	/// </summary>
	public void Transition_DefaultSM_WandUpState ()
	{
		// Restart is false.
		TransistionToState("Default", "WandUp", false);
	}

	/// <summary>
	/// Transitions the <see cref="Default">Default</see> state machine to the <see cref="WandUp">WandUp</see> state.
	/// </summary>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandUp">WandUp</see> state when
	/// this is called).
	/// </param>
	public void Transition_DefaultSM_WandUpState (bool allowStateRestart)
	{
		// Pass true to restart WandUp when it is already current.
		TransistionToState("Default", "WandUp", allowStateRestart);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandUp">WandUp</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	public void Force_DefaultSM_WandUpState (float transitionTime)
	{
		// The blend time is in seconds, and restart is false.
		ForceState("Default", "WandUp", transitionTime, false);
	}

	/// <summary>
	/// Causes the <see cref="Default">Default</see> state machine to forcibly transition to the
	/// <see cref="WandUp">WandUp</see> state.
	/// </summary>
	/// <param name="transitionTime">
	/// The number of seconds to spend transitioning between animations.
	/// </param>
	/// <param name="allowStateRestart">
	/// Whether or not transitions to the same state should cause it to restart (the state will restart if this
	/// <see cref="SageStateMachine">State Machine</see> is already in the <see cref="WandUp">WandUp</see> state when
	/// this is called).
	/// </param>
	public void Force_DefaultSM_WandUpState (float transitionTime, bool allowStateRestart)
	{
		// This overload takes an explicit restart choice.
		ForceState("Default", "WandUp", transitionTime, allowStateRestart);
	}
	#endregion

	#region State Machine State Delegates
	//These are virtual functions that can be overridden in a sub-class to define custom logic
	//for when a State Machine state is entered, updated, or exited.

	protected virtual void On_DefaultSM_BedIdleState_Entered ()
	{}

	/// <summary>
	/// deltaTime is passed in by the state machine, so overrides should scale per-frame work by it
	/// rather than assume a fixed frame length.
	/// </summary>
	protected virtual void On_DefaultSM_BedIdleState_Updated (float deltaTime)
	{}

	/// <summary>
	/// This hook is registered in Start. Overriding it has no effect unless base.Start has run.
	/// </summary>
	protected virtual void On_DefaultSM_BedIdleState_Exited ()
	{}

	protected virtual void On_DefaultSM_ClapState_Entered ()
	{}

	/// <summary>
	/// Updated hooks receive the elapsed time for each tick while the state is active.
	/// </summary>
	protected virtual void On_DefaultSM_ClapState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_ClapState_Exited ()
	{}

	protected virtual void On_DefaultSM_DefaultState_Entered ()
	{}

	/// <summary>
	/// This is the per-tick hook for the state named "Default", not for the machine as a whole.
	/// </summary>
	protected virtual void On_DefaultSM_DefaultState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DefaultState_Exited ()
	{}

	protected virtual void On_DefaultSM_DollIdleState_Entered ()
	{}

	protected virtual void On_DefaultSM_DollIdleState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DollIdleState_Exited ()
	{}

	protected virtual void On_DefaultSM_DollPlayAState_Entered ()
	{}

	protected virtual void On_DefaultSM_DollPlayAState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DollPlayAState_Exited ()
	{}

	protected virtual void On_DefaultSM_DollPlayBState_Entered ()
	{}

	protected virtual void On_DefaultSM_DollPlayBState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DollPlayBState_Exited ()
	{}

	protected virtual void On_DefaultSM_DollPlayCState_Entered ()
	{}

	protected virtual void On_DefaultSM_DollPlayCState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DollPlayCState_Exited ()
	{}

	protected virtual void On_DefaultSM_DollPlayDState_Entered ()
	{}

	protected virtual void On_DefaultSM_DollPlayDState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_DollPlayDState_Exited ()
	{}

	protected virtual void On_DefaultSM_GetOffBedState_Entered ()
	{}

	protected virtual void On_DefaultSM_GetOffBedState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_GetOffBedState_Exited ()
	{}

	protected virtual void On_DefaultSM_GetOnBedState_Entered ()
	{}

	protected virtual void On_DefaultSM_GetOnBedState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_GetOnBedState_Exited ()
	{}

	protected virtual void On_DefaultSM_HideAndSeekState_Entered ()
	{}

	protected virtual void On_DefaultSM_HideAndSeekState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_HideAndSeekState_Exited ()
	{}

	protected virtual void On_DefaultSM_IdleState_Entered ()
	{}

	protected virtual void On_DefaultSM_IdleState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_IdleState_Exited ()
	{}

	protected virtual void On_DefaultSM_JumpLoopState_Entered ()
	{}

	/// <summary>
	/// Because the state loops, this hook may run for an unbounded time. Keep the per-tick work
	/// light.
	/// </summary>
	protected virtual void On_DefaultSM_JumpLoopState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_JumpLoopState_Exited ()
	{}

	protected virtual void On_DefaultSM_TalkState_Entered ()
	{}

	protected virtual void On_DefaultSM_TalkState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_TalkState_Exited ()
	{}

	protected virtual void On_DefaultSM_WalkingState_Entered ()
	{}

	/// <summary>
	/// deltaTime lets movement done here stay independent of frame rate.
	/// </summary>
	protected virtual void On_DefaultSM_WalkingState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_WalkingState_Exited ()
	{}

	protected virtual void On_DefaultSM_WandCastState_Entered ()
	{}

	protected virtual void On_DefaultSM_WandCastState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_WandCastState_Exited ()
	{}

	protected virtual void On_DefaultSM_WandDownState_Entered ()
	{}

	protected virtual void On_DefaultSM_WandDownState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_WandDownState_Exited ()
	{}

	protected virtual void On_DefaultSM_WandUpState_Entered ()
	{}

	protected virtual void On_DefaultSM_WandUpState_Updated (float deltaTime)
	{}

	protected virtual void On_DefaultSM_WandUpState_Exited ()
	{}

	#endregion

	#region Trigger API
	/// <summary>
	/// Trigger the <see cref="Clap">Clap</see> trigger.
	/// </summary>
	public void Trigger_Clap ()
	{
		// Unity's SendMessage calls every method named "Trigger" on all components of this
		// GameObject and passes the string as its argument. The trigger name must match one
		// defined in the animation state machine.
		gameObject.SendMessage("Trigger", "Clap");
	}

	/// <summary>
	/// Trigger the <see cref="GetOffBed">GetOffBed</see> trigger.
	/// </summary>
	public void Trigger_GetOffBed ()
	{
		// This trigger shares its name with the GetOffBed state. Firing it goes through the state
		// machine's own transition rules rather than calling Transition_DefaultSM_GetOffBedState
		// directly.
		gameObject.SendMessage("Trigger", "GetOffBed");
	}

	/// <summary>
	/// Trigger the <see cref="GetOnBed">GetOnBed</see> trigger.
	/// </summary>
	public void Trigger_GetOnBed ()
	{
		gameObject.SendMessage("Trigger", "GetOnBed");
	}

	/// <summary>
	/// Trigger the <see cref="HideAndSeek">HideAndSeek</see> trigger.
	/// </summary>
	public void Trigger_HideAndSeek ()
	{
		gameObject.SendMessage("Trigger", "HideAndSeek");
	}

	/// <summary>
	/// Trigger the <see cref="PlayBounce">PlayBounce</see> trigger.
	/// </summary>
	public void Trigger_PlayBounce ()
	{
		// PlayBounce has no state of the same name in the Transition_ API. It is only a trigger
		// name, so the state it leads to is defined by the state machine.
		gameObject.SendMessage("Trigger", "PlayBounce");
	}

	/// <summary>
	/// Trigger the <see cref="PlayDolls">PlayDolls</see> trigger.
	/// </summary>
	public void Trigger_PlayDolls ()
	{
		// PlayDolls is a trigger name with no same-named state. Several DollPlay states exist, and
		// which one follows is decided by the state machine, not here.
		gameObject.SendMessage("Trigger", "PlayDolls");
	}

	/// <summary>
	/// Trigger the <see cref="Talk">Talk</see> trigger.
	/// </summary>
	public void Trigger_Talk ()
	{
		gameObject.SendMessage("Trigger", "Talk");
	}

	/// <summary>
	/// Trigger the <see cref="WandCast">WandCast</see> trigger.
	/// </summary>
	public void Trigger_WandCast ()
	{
		gameObject.SendMessage("Trigger", "WandCast");
	}

	/// <summary>
	/// Trigger the <see cref="WandDown">WandDown</see> trigger.
	/// </summary>
	public void Trigger_WandDown ()
	{
		gameObject.SendMessage("Trigger", "WandDown");
	}

	/// <summary>
	/// Trigger the <see cref="WandUp">WandUp</see> trigger.
	/// </summary>
	public void Trigger_WandUp ()
	{
		gameObject.SendMessage("Trigger", "WandUp");
	}
	#endregion

	#region ApplyMovement

	//This is a virtual function that be overridden in a sub-class to customize when and how movement/rotation is applied.

	/// <summary>
	/// Applies movement and/or rotation to an object directly controlled by the controller with an animation state machine.
	/// </summary>
	/// <returns> <b>true</b>, if movement was applied successfully, <b>false</b> otherwise. </returns>
	/// <param name="movementAmount">
	/// The translation that controls the position of the object that is directly controlled by the controller from an
	/// animation state machine. Typically computed using some input command. The units for this translation are meters
	/// in Unity.
	/// </param>
	/// <param name="rotationAmount">
	/// This is the rotation that controls the orientation of the object that is directly controlled by the controller
	/// from an animation state machine. Typically computed using some input command. The units for this rotation are
	/// degrees about local the X, Y, and Z axises in Unity.
	/// </param>
	/// <param name="movementTarget">
	/// This is the object that is directly controlled by the controller from an animation state machine that will
	/// receive the position and/or orientation adjustment.
	/// </param>
	public virtual bool ApplyMovement (Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
	{
		// The base version applies no movement and always reports failure. A subclass must
		// override this to move or rotate movementTarget.
		return false;
	}

	#endregion

	public override void Reset ()
	{
		// The base reset runs first, so the library lookup below has the last word on
		// libraryAsset. If the order were swapped, anything the base reset assigns could overwrite
		// the match found here.
		base.Reset ();

		// The search covers assets as well as scene objects, so a library that exists only as a
		// project asset can still be found. If no library is named "SofiaSL", the loop assigns
		// nothing and libraryAsset keeps whatever value it already had.
		var libraries = GameObject.FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));

		for(int n=0; n<libraries.Length; ++n)
		{
			// Matching is case-insensitive under the current culture, so a library named "sofiasl"
			// or "SOFIASL" is also taken. The loop stops at the first match, and the search order
			// decides which one wins when several assets share the name.
			if(libraries[n].name.Equals("SofiaSL", System.StringComparison.CurrentCultureIgnoreCase))
	 		{
				// The cast is safe because the search only returned objects of type
				// SageLibraryAsset.
				libraryAsset = (SageLibraryAsset)libraries[n];
				break;
	 		}
		}
	}

	/// <summary>
	/// Subclasses that override Start must call base.Start. Without that call, none of the state
	/// hooks or the movement delegate below is registered, and the overridden On_ methods are never
	/// invoked.
	/// </summary>
	protected virtual void Start ()
	{
		//This is all of the setup code that hooks up an animation state machine to the controller. The controller can be customized
		//with sub-classes which define virtual functions for each of the state delegates.

		SetStateEnteredDelegate("Default", "BedIdle", On_DefaultSM_BedIdleState_Entered);
		SetStateUpdatedDelegate("Default", "BedIdle", On_DefaultSM_BedIdleState_Updated);
		SetStateExitedDelegate("Default", "BedIdle", On_DefaultSM_BedIdleState_Exited);
		SetStateEnteredDelegate("Default", "Clap", On_DefaultSM_ClapState_Entered);
		SetStateUpdatedDelegate("Default", "Clap", On_DefaultSM_ClapState_Updated);
		SetStateExitedDelegate("Default", "Clap", On_DefaultSM_ClapState_Exited);
		// This state is also named "Default", the same as its state machine. Both strings are
		// needed: the first names the machine and the second names the state.
		SetStateEnteredDelegate("Default", "Default", On_DefaultSM_DefaultState_Entered);
		SetStateUpdatedDelegate("Default", "Default", On_DefaultSM_DefaultState_Updated);
		SetStateExitedDelegate("Default", "Default", On_DefaultSM_DefaultState_Exited);
		SetStateEnteredDelegate("Default", "DollIdle", On_DefaultSM_DollIdleState_Entered);
		SetStateUpdatedDelegate("Default", "DollIdle", On_DefaultSM_DollIdleState_Updated);
		SetStateExitedDelegate("Default", "DollIdle", On_DefaultSM_DollIdleState_Exited);
		SetStateEnteredDelegate("Default", "DollPlayA", On_DefaultSM_DollPlayAState_Entered);
		SetStateUpdatedDelegate("Default", "DollPlayA", On_DefaultSM_DollPlayAState_Updated);
		SetStateExitedDelegate("Default", "DollPlayA", On_DefaultSM_DollPlayAState_Exited);
		SetStateEnteredDelegate("Default", "DollPlayB", On_DefaultSM_DollPlayBState_Entered);
		SetStateUpdatedDelegate("Default", "DollPlayB", On_DefaultSM_DollPlayBState_Updated);
		SetStateExitedDelegate("Default", "DollPlayB", On_DefaultSM_DollPlayBState_Exited);
		SetStateEnteredDelegate("Default", "DollPlayC", On_DefaultSM_DollPlayCState_Entered);
		SetStateUpdatedDelegate("Default", "DollPlayC", On_DefaultSM_DollPlayCState_Updated);
		SetStateExitedDelegate("Default", "DollPlayC", On_DefaultSM_DollPlayCState_Exited);
		SetStateEnteredDelegate("Default", "DollPlayD", On_DefaultSM_DollPlayDState_Entered);
		SetStateUpdatedDelegate("Default", "DollPlayD", On_DefaultSM_DollPlayDState_Updated);
		SetStateExitedDelegate("Default", "DollPlayD", On_DefaultSM_DollPlayDState_Exited);
		SetStateEnteredDelegate("Default", "GetOffBed", On_DefaultSM_GetOffBedState_Entered);
		SetStateUpdatedDelegate("Default", "GetOffBed", On_DefaultSM_GetOffBedState_Updated);
		SetStateExitedDelegate("Default", "GetOffBed", On_DefaultSM_GetOffBedState_Exited);
		SetStateEnteredDelegate("Default", "GetOnBed", On_DefaultSM_GetOnBedState_Entered);
		SetStateUpdatedDelegate("Default", "GetOnBed", On_DefaultSM_GetOnBedState_Updated);
		SetStateExitedDelegate("Default", "GetOnBed", On_DefaultSM_GetOnBedState_Exited);
		SetStateEnteredDelegate("Default", "HideAndSeek", On_DefaultSM_HideAndSeekState_Entered);
		SetStateUpdatedDelegate("Default", "HideAndSeek", On_DefaultSM_HideAndSeekState_Updated);
		SetStateExitedDelegate("Default", "HideAndSeek", On_DefaultSM_HideAndSeekState_Exited);
		SetStateEnteredDelegate("Default", "Idle", On_DefaultSM_IdleState_Entered);
		SetStateUpdatedDelegate("Default", "Idle", On_DefaultSM_IdleState_Updated);
		SetStateExitedDelegate("Default", "Idle", On_DefaultSM_IdleState_Exited);
		SetStateEnteredDelegate("Default", "JumpLoop", On_DefaultSM_JumpLoopState_Entered);
		SetStateUpdatedDelegate("Default", "JumpLoop", On_DefaultSM_JumpLoopState_Updated);
		SetStateExitedDelegate("Default", "JumpLoop", On_DefaultSM_JumpLoopState_Exited);
		SetStateEnteredDelegate("Default", "Talk", On_DefaultSM_TalkState_Entered);
		SetStateUpdatedDelegate("Default", "Talk", On_DefaultSM_TalkState_Updated);
		SetStateExitedDelegate("Default", "Talk", On_DefaultSM_TalkState_Exited);
		SetStateEnteredDelegate("Default", "Walking", On_DefaultSM_WalkingState_Entered);
		SetStateUpdatedDelegate("Default", "Walking", On_DefaultSM_WalkingState_Updated);
		SetStateExitedDelegate("Default", "Walking", On_DefaultSM_WalkingState_Exited);
		SetStateEnteredDelegate("Default", "WandCast", On_DefaultSM_WandCastState_Entered);
		SetStateUpdatedDelegate("Default", "WandCast", On_DefaultSM_WandCastState_Updated);
		SetStateExitedDelegate("Default", "WandCast", On_DefaultSM_WandCastState_Exited);
		SetStateEnteredDelegate("Default", "WandDown", On_DefaultSM_WandDownState_Entered);
		SetStateUpdatedDelegate("Default", "WandDown", On_DefaultSM_WandDownState_Updated);
		SetStateExitedDelegate("Default", "WandDown", On_DefaultSM_WandDownState_Exited);
		SetStateEnteredDelegate("Default", "WandUp", On_DefaultSM_WandUpState_Entered);
		SetStateUpdatedDelegate("Default", "WandUp", On_DefaultSM_WandUpState_Updated);
		SetStateExitedDelegate("Default", "WandUp", On_DefaultSM_WandUpState_Exited);
		// The movement delegate is registered after every state hook. Passing the virtual method
		// means a subclass override of ApplyMovement is the one that gets called.
		SetApplyMovementDelegate(ApplyMovement);
	}

	#region Attribute API
	/// <summary>
	/// Get or set the value of the <see cref="JumpTimer">JumpTimer</see> attribute.
	/// </summary>
	public virtual float JumpTimer {
		get {
			// The key "JumpTimer" must match the attribute name in the state machine exactly.
			return GetFloat("JumpTimer");
		}
		set {
			// The key must be the same string the getter reads. Keep the two in step if the
			// attribute is renamed.
			SetFloat("JumpTimer", value);
		}
	}

	/// <summary>
	/// Get or set the value of the <see cref="Speed">Speed</see> attribute.
	/// </summary>
	public virtual float Speed {
		get {
			// The key "Speed" must match the attribute name in the state machine exactly.
			return GetFloat("Speed");
		}
		set {
			// The key must be the same string the getter reads.
			SetFloat("Speed", value);
		}
	}
	#endregion
}
