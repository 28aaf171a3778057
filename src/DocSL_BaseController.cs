using System;
using UnityEngine;
using SAGE;

//! The auto-generated movie controller class for the Unity package DocSL_MovieController.
[AddComponentMenu("Sage/Game/Base/DocSL_BaseController")]
public abstract class DocSL_BaseController : SageController
{
    //! Unity variable: "Speed"
    //!     get and set strongly typed properties
    public virtual float Speed
    {
        // "Speed" is looked up by string on every access, so the name must match the float
        // parameter in the animation package. Nothing is cached here.
        get
        {
            // The value comes straight from the base controller's float store, and no range is
            // enforced by this property.
            return GetFloat("Speed");
        }
        set
        {
            // Any float is passed through unchanged, including negatives or zero. Clamping, if
            // any, is up to the base controller.
            SetFloat("Speed",value);
        }
    }

    //! Method which tests whether the state machine 'Default' is active.
    public bool Is_DefaultSM_Active()
    {
        // Only the "Default" state machine is exposed by this controller, and every accessor below
        // hard-codes that name.
        return IsStateMachineActive("Default");
    }

    //! Method which gets the current state name of the state machine 'Default'.
    public string Get_DefaultSM_CurrentState()
    {
        // The state name returned is the bare name, such as "Idle", not the "IdleState" form used
        // in these method names.
        return GetStateMachineCurrentState("Default");
    }

    //! Method which starts the state machine 'Default':
    public void Start_DefaultSM(float transitionTime) { StartStateMachine("Default", transitionTime); }

    //! Method which stops the state machine 'Default':
    public void Stop_DefaultSM(float transitionTime) { StopStateMachine("Default", transitionTime); }

    //Accessor methods for State 'BBoBState' in state machine 'Default'
    public void Transition_DefaultSM_BBoBState() { TransistionToState("Default","BBoB",false); }
    /// <summary>
    /// The parameterless overload above passes false for allowStateRestart. This overload lets the
    /// caller ask for a transition even when "BBoB" is already the current state.
    /// </summary>
    public void Transition_DefaultSM_BBoBState(bool allowStateRestart) { TransistionToState("Default","BBoB",allowStateRestart); }
    /// <summary>
    /// The Force variants take an explicit transitionTime, while the Transition variants do not.
    /// Restart is false unless the four-argument overload is used.
    /// </summary>
    public void Force_DefaultSM_BBoBState(float transitionTime) { ForceState("Default","BBoB",transitionTime,false); }
    public void Force_DefaultSM_BBoBState(float transitionTime, bool allowStateRestart) { ForceState("Default","BBoB",transitionTime,allowStateRestart); }

    //Accessor methods for State 'BBoB_wait' in state machine 'Default'
    public void Transition_DefaultSM_BBoB_waitState() { TransistionToState("Default","BBoB_wait",false); }
    /// <summary>
    /// The same four-overload pattern repeats for every state: two Transition forms and two Force
    /// forms, differing only in allowStateRestart.
    /// </summary>
    public void Transition_DefaultSM_BBoB_waitState(bool allowStateRestart) { TransistionToState("Default","BBoB_wait",allowStateRestart); }
    public void Force_DefaultSM_BBoB_waitState(float transitionTime) { ForceState("Default","BBoB_wait",transitionTime,false); }
    public void Force_DefaultSM_BBoB_waitState(float transitionTime, bool allowStateRestart) { ForceState("Default","BBoB_wait",transitionTime,allowStateRestart); }

    //Accessor methods for State 'BeanbagSitState' in state machine 'Default'
    public void Transition_DefaultSM_BeanbagSitState() { TransistionToState("Default","BeanbagSit",false); }
    /// <summary>
    /// The state string "BeanbagSit" must match both the package and the registration in Start.
    /// </summary>
    public void Transition_DefaultSM_BeanbagSitState(bool allowStateRestart) { TransistionToState("Default","BeanbagSit",allowStateRestart); }
    public void Force_DefaultSM_BeanbagSitState(float transitionTime) { ForceState("Default","BeanbagSit",transitionTime,false); }
    public void Force_DefaultSM_BeanbagSitState(float transitionTime, bool allowStateRestart) { ForceState("Default","BeanbagSit",transitionTime,allowStateRestart); }

    //Accessor methods for State 'CuddleState' in state machine 'Default'
    public void Transition_DefaultSM_CuddleState() { TransistionToState("Default","Cuddle",false); }
    /// <summary>
    /// The state string is "Cuddle", not the trigger name "CuddleTrig".
    /// </summary>
    public void Transition_DefaultSM_CuddleState(bool allowStateRestart) { TransistionToState("Default","Cuddle",allowStateRestart); }
    public void Force_DefaultSM_CuddleState(float transitionTime) { ForceState("Default","Cuddle",transitionTime,false); }
    public void Force_DefaultSM_CuddleState(float transitionTime, bool allowStateRestart) { ForceState("Default","Cuddle",transitionTime,allowStateRestart); }

    //Accessor methods for State 'FixLambieState' in state machine 'Default'
    public void Transition_DefaultSM_FixLambieState() { TransistionToState("Default","FixLambie",false); }
    /// <summary>
    /// The state string is "FixLambie", not the trigger name "FixLambieTrig".
    /// </summary>
    public void Transition_DefaultSM_FixLambieState(bool allowStateRestart) { TransistionToState("Default","FixLambie",allowStateRestart); }
    public void Force_DefaultSM_FixLambieState(float transitionTime) { ForceState("Default","FixLambie",transitionTime,false); }
    public void Force_DefaultSM_FixLambieState(float transitionTime, bool allowStateRestart) { ForceState("Default","FixLambie",transitionTime,allowStateRestart); }

    //Accessor methods for State 'FixMarvinState' in state machine 'Default'
    public void Transition_DefaultSM_FixMarvinState() { TransistionToState("Default","FixMarvin",false); }
    /// <summary>
    /// "FixMarvin" has accessors and hooks but no trigger method in this class.
    /// </summary>
    public void Transition_DefaultSM_FixMarvinState(bool allowStateRestart) { TransistionToState("Default","FixMarvin",allowStateRestart); }
    public void Force_DefaultSM_FixMarvinState(float transitionTime) { ForceState("Default","FixMarvin",transitionTime,false); }
    public void Force_DefaultSM_FixMarvinState(float transitionTime, bool allowStateRestart) { ForceState("Default","FixMarvin",transitionTime,allowStateRestart); }

    //Accessor methods for State 'GetOffStoolState' in state machine 'Default'
    public void Transition_DefaultSM_GetOffStoolState() { TransistionToState("Default","GetOffStool",false); }
    /// <summary>
    /// "GetOffStool" must be spelled identically here and in Start for its hooks to match.
    /// </summary>
    public void Transition_DefaultSM_GetOffStoolState(bool allowStateRestart) { TransistionToState("Default","GetOffStool",allowStateRestart); }
    public void Force_DefaultSM_GetOffStoolState(float transitionTime) { ForceState("Default","GetOffStool",transitionTime,false); }
    public void Force_DefaultSM_GetOffStoolState(float transitionTime, bool allowStateRestart) { ForceState("Default","GetOffStool",transitionTime,allowStateRestart); }

    //Accessor methods for State 'GetOnStoolState' in state machine 'Default'
    public void Transition_DefaultSM_GetOnStoolState() { TransistionToState("Default","GetOnStool",false); }
    /// <summary>
    /// "GetOnStool" must be spelled identically here and in Start for its hooks to match.
    /// </summary>
    public void Transition_DefaultSM_GetOnStoolState(bool allowStateRestart) { TransistionToState("Default","GetOnStool",allowStateRestart); }
    public void Force_DefaultSM_GetOnStoolState(float transitionTime) { ForceState("Default","GetOnStool",transitionTime,false); }
    public void Force_DefaultSM_GetOnStoolState(float transitionTime, bool allowStateRestart) { ForceState("Default","GetOnStool",transitionTime,allowStateRestart); }

    //Accessor methods for State 'IdleState' in state machine 'Default'
    public void Transition_DefaultSM_IdleState() { TransistionToState("Default","Idle",false); }
    /// <summary>
    /// Passing true lets "Idle" restart when it is already the current state. The default overload
    /// never restarts.
    /// </summary>
    public void Transition_DefaultSM_IdleState(bool allowStateRestart) { TransistionToState("Default","Idle",allowStateRestart); }
    public void Force_DefaultSM_IdleState(float transitionTime) { ForceState("Default","Idle",transitionTime,false); }
    public void Force_DefaultSM_IdleState(float transitionTime, bool allowStateRestart) { ForceState("Default","Idle",transitionTime,allowStateRestart); }

    //Accessor methods for State 'IdleToWalkState' in state machine 'Default'
    public void Transition_DefaultSM_IdleToWalkState() { TransistionToState("Default","IdleToWalk",false); }
    /// <summary>
    /// "IdleToWalk" is a transition state in its own right and can be entered directly.
    /// </summary>
    public void Transition_DefaultSM_IdleToWalkState(bool allowStateRestart) { TransistionToState("Default","IdleToWalk",allowStateRestart); }
    public void Force_DefaultSM_IdleToWalkState(float transitionTime) { ForceState("Default","IdleToWalk",transitionTime,false); }
    public void Force_DefaultSM_IdleToWalkState(float transitionTime, bool allowStateRestart) { ForceState("Default","IdleToWalk",transitionTime,allowStateRestart); }

    //Accessor methods for State 'MobileState' in state machine 'Default'
    public void Transition_DefaultSM_MobileState() { TransistionToState("Default","Mobile",false); }
    /// <summary>
    /// The state "Mobile" shares its name with a trigger, but the two calls go through different
    /// paths.
    /// </summary>
    public void Transition_DefaultSM_MobileState(bool allowStateRestart) { TransistionToState("Default","Mobile",allowStateRestart); }
    public void Force_DefaultSM_MobileState(float transitionTime) { ForceState("Default","Mobile",transitionTime,false); }
    public void Force_DefaultSM_MobileState(float transitionTime, bool allowStateRestart) { ForceState("Default","Mobile",transitionTime,allowStateRestart); }

    //Accessor methods for State 'ScaleState' in state machine 'Default'
    public void Transition_DefaultSM_ScaleState() { TransistionToState("Default","Scale",false); }
    /// <summary>
    /// The state "Scale" shares its name with a trigger, but the two calls go through different
    /// paths.
    /// </summary>
    public void Transition_DefaultSM_ScaleState(bool allowStateRestart) { TransistionToState("Default","Scale",allowStateRestart); }
    public void Force_DefaultSM_ScaleState(float transitionTime) { ForceState("Default","Scale",transitionTime,false); }
    public void Force_DefaultSM_ScaleState(float transitionTime, bool allowStateRestart) { ForceState("Default","Scale",transitionTime,allowStateRestart); }

    //Accessor methods for State 'StoolIdleState' in state machine 'Default'
    public void Transition_DefaultSM_StoolIdleState() { TransistionToState("Default","StoolIdle",false); }
    /// <summary>
    /// The state string "StoolIdle" must match the registration in Start.
    /// </summary>
    public void Transition_DefaultSM_StoolIdleState(bool allowStateRestart) { TransistionToState("Default","StoolIdle",allowStateRestart); }
    public void Force_DefaultSM_StoolIdleState(float transitionTime) { ForceState("Default","StoolIdle",transitionTime,false); }
    public void Force_DefaultSM_StoolIdleState(float transitionTime, bool allowStateRestart) { ForceState("Default","StoolIdle",transitionTime,allowStateRestart); }

    //Accessor methods for State 'StoolRollState' in state machine 'Default'
    public void Transition_DefaultSM_StoolRollState() { TransistionToState("Default","StoolRoll",false); }
    /// <summary>
    /// "StoolRoll" has no trigger of its own in this class.
    /// </summary>
    public void Transition_DefaultSM_StoolRollState(bool allowStateRestart) { TransistionToState("Default","StoolRoll",allowStateRestart); }
    public void Force_DefaultSM_StoolRollState(float transitionTime) { ForceState("Default","StoolRoll",transitionTime,false); }
    public void Force_DefaultSM_StoolRollState(float transitionTime, bool allowStateRestart) { ForceState("Default","StoolRoll",transitionTime,allowStateRestart); }

    //Accessor methods for State 'StoolSpinState' in state machine 'Default'
    public void Transition_DefaultSM_StoolSpinState() { TransistionToState("Default","StoolSpin",false); }
    /// <summary>
    /// The state "StoolSpin" shares its name with a trigger.
    /// </summary>
    public void Transition_DefaultSM_StoolSpinState(bool allowStateRestart) { TransistionToState("Default","StoolSpin",allowStateRestart); }
    public void Force_DefaultSM_StoolSpinState(float transitionTime) { ForceState("Default","StoolSpin",transitionTime,false); }
    public void Force_DefaultSM_StoolSpinState(float transitionTime, bool allowStateRestart) { ForceState("Default","StoolSpin",transitionTime,allowStateRestart); }

    //Accessor methods for State 'TalkState' in state machine 'Default'
    public void Transition_DefaultSM_TalkState() { TransistionToState("Default","Talk",false); }
    /// <summary>
    /// The state string is "Talk", while the trigger is "Trig_talk".
    /// </summary>
    public void Transition_DefaultSM_TalkState(bool allowStateRestart) { TransistionToState("Default","Talk",allowStateRestart); }
    public void Force_DefaultSM_TalkState(float transitionTime) { ForceState("Default","Talk",transitionTime,false); }
    public void Force_DefaultSM_TalkState(float transitionTime, bool allowStateRestart) { ForceState("Default","Talk",transitionTime,allowStateRestart); }

    //Accessor methods for State 'WalkState' in state machine 'Default'
    public void Transition_DefaultSM_WalkState() { TransistionToState("Default","Walk",false); }
    /// <summary>
    /// Walking speed is read through the Speed property rather than through this call. Entering
    /// "Walk" does not set Speed.
    /// </summary>
    public void Transition_DefaultSM_WalkState(bool allowStateRestart) { TransistionToState("Default","Walk",allowStateRestart); }
    public void Force_DefaultSM_WalkState(float transitionTime) { ForceState("Default","Walk",transitionTime,false); }
    public void Force_DefaultSM_WalkState(float transitionTime, bool allowStateRestart) { ForceState("Default","Walk",transitionTime,allowStateRestart); }

    //Accessor methods for State 'WalkToIdleState' in state machine 'Default'
    public void Transition_DefaultSM_WalkToIdleState() { TransistionToState("Default","WalkToIdle",false); }
    /// <summary>
    /// "WalkToIdle" can be forced directly, skipping whatever would normally lead into it.
    /// </summary>
    public void Transition_DefaultSM_WalkToIdleState(bool allowStateRestart) { TransistionToState("Default","WalkToIdle",allowStateRestart); }
    public void Force_DefaultSM_WalkToIdleState(float transitionTime) { ForceState("Default","WalkToIdle",transitionTime,false); }
    public void Force_DefaultSM_WalkToIdleState(float transitionTime, bool allowStateRestart) { ForceState("Default","WalkToIdle",transitionTime,allowStateRestart); }

    //! Default, virtual state entered method for state DefaultSM.BBoBState.
    protected virtual void On_DefaultSM_BBoBState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.BBoBState.
    protected virtual void On_DefaultSM_BBoBState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.BBoBState.
    protected virtual void On_DefaultSM_BBoBState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.BBoB_waitState.
    protected virtual void On_DefaultSM_BBoB_waitState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.BBoB_waitState.
    protected virtual void On_DefaultSM_BBoB_waitState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.BBoB_waitState.
    protected virtual void On_DefaultSM_BBoB_waitState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.BeanbagSitState.
    protected virtual void On_DefaultSM_BeanbagSitState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.BeanbagSitState.
    protected virtual void On_DefaultSM_BeanbagSitState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.BeanbagSitState.
    protected virtual void On_DefaultSM_BeanbagSitState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.CuddleState.
    protected virtual void On_DefaultSM_CuddleState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.CuddleState.
    protected virtual void On_DefaultSM_CuddleState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.CuddleState.
    protected virtual void On_DefaultSM_CuddleState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.FixLambieState.
    protected virtual void On_DefaultSM_FixLambieState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.FixLambieState.
    protected virtual void On_DefaultSM_FixLambieState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.FixLambieState.
    protected virtual void On_DefaultSM_FixLambieState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.FixMarvinState.
    protected virtual void On_DefaultSM_FixMarvinState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.FixMarvinState.
    protected virtual void On_DefaultSM_FixMarvinState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.FixMarvinState.
    protected virtual void On_DefaultSM_FixMarvinState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.GetOffStoolState.
    protected virtual void On_DefaultSM_GetOffStoolState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.GetOffStoolState.
    protected virtual void On_DefaultSM_GetOffStoolState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.GetOffStoolState.
    protected virtual void On_DefaultSM_GetOffStoolState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.GetOnStoolState.
    protected virtual void On_DefaultSM_GetOnStoolState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.GetOnStoolState.
    protected virtual void On_DefaultSM_GetOnStoolState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.GetOnStoolState.
    protected virtual void On_DefaultSM_GetOnStoolState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.IdleState.
    protected virtual void On_DefaultSM_IdleState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.IdleState.
    protected virtual void On_DefaultSM_IdleState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.IdleState.
    protected virtual void On_DefaultSM_IdleState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.IdleToWalkState.
    protected virtual void On_DefaultSM_IdleToWalkState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.IdleToWalkState.
    protected virtual void On_DefaultSM_IdleToWalkState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.IdleToWalkState.
    protected virtual void On_DefaultSM_IdleToWalkState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.MobileState.
    protected virtual void On_DefaultSM_MobileState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.MobileState.
    protected virtual void On_DefaultSM_MobileState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.MobileState.
    protected virtual void On_DefaultSM_MobileState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.ScaleState.
    protected virtual void On_DefaultSM_ScaleState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.ScaleState.
    protected virtual void On_DefaultSM_ScaleState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.ScaleState.
    protected virtual void On_DefaultSM_ScaleState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.StoolIdleState.
    protected virtual void On_DefaultSM_StoolIdleState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.StoolIdleState.
    protected virtual void On_DefaultSM_StoolIdleState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.StoolIdleState.
    protected virtual void On_DefaultSM_StoolIdleState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.StoolRollState.
    protected virtual void On_DefaultSM_StoolRollState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.StoolRollState.
    protected virtual void On_DefaultSM_StoolRollState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.StoolRollState.
    protected virtual void On_DefaultSM_StoolRollState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.StoolSpinState.
    protected virtual void On_DefaultSM_StoolSpinState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.StoolSpinState.
    protected virtual void On_DefaultSM_StoolSpinState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.StoolSpinState.
    protected virtual void On_DefaultSM_StoolSpinState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.TalkState.
    protected virtual void On_DefaultSM_TalkState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.TalkState.
    protected virtual void On_DefaultSM_TalkState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.TalkState.
    protected virtual void On_DefaultSM_TalkState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.WalkState.
    protected virtual void On_DefaultSM_WalkState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.WalkState.
    protected virtual void On_DefaultSM_WalkState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.WalkState.
    protected virtual void On_DefaultSM_WalkState_Exited()
    {
    }

    //! Default, virtual state entered method for state DefaultSM.WalkToIdleState.
    protected virtual void On_DefaultSM_WalkToIdleState_Entered()
    {
    }

    //! Default, virtual state updated method for state DefaultSM.WalkToIdleState.
    protected virtual void On_DefaultSM_WalkToIdleState_Updated(float deltaTime)
    {
    }

    //! Default, virtual state exited method for state DefaultSM.WalkToIdleState.
    protected virtual void On_DefaultSM_WalkToIdleState_Exited()
    {
    }

    //! Method which trigger 'BBoB':
    public void Trigger_BBoB()
    {
        // SendMessage calls a method named "Trigger" on every component of this GameObject,
        // including this one's base if it defines one, with the trigger name as the argument. With
        // Unity's default options, it logs an error when no component has such a method.
        gameObject.SendMessage("Trigger", "BBoB");
    }

    //! Method which trigger 'BeanbagSit':
    public void Trigger_BeanbagSit()
    {
        // The trigger name happens to match the state name "BeanbagSit", but triggers and states
        // are separate name spaces, so renaming one does not rename the other.
        gameObject.SendMessage("Trigger", "BeanbagSit");
    }

    //! Method which trigger 'CuddleTrig':
    public void Trigger_CuddleTrig()
    {
        // The trigger name is "CuddleTrig", not "Cuddle". These strings must match the trigger
        // names in the animation package exactly, including case.
        gameObject.SendMessage("Trigger", "CuddleTrig");
    }

    //! Method which trigger 'DismountTrig':
    public void Trigger_DismountTrig()
    {
        // "DismountTrig" has no state of the same name. It is sent as-is, and whatever state it
        // leads to is decided by the state machine.
        gameObject.SendMessage("Trigger", "DismountTrig");
    }

    //! Method which trigger 'FixLambieTrig':
    public void Trigger_FixLambieTrig()
    {
        // "FixLambieTrig" is sent, while the target state is called "FixLambie".
        gameObject.SendMessage("Trigger", "FixLambieTrig");
    }

    //! Method which trigger 'Mobile':
    public void Trigger_Mobile()
    {
        // The trigger and the state share the name "Mobile", but they are still looked up
        // separately.
        gameObject.SendMessage("Trigger", "Mobile");
    }

    //! Method which trigger 'Scale':
    public void Trigger_Scale()
    {
        // The trigger and the state share the name "Scale", but they are still looked up
        // separately.
        gameObject.SendMessage("Trigger", "Scale");
    }

    //! Method which trigger 'StoolSpin':
    public void Trigger_StoolSpin()
    {
        // The trigger and the state share the name "StoolSpin", but they are still looked up
        // separately.
        gameObject.SendMessage("Trigger", "StoolSpin");
    }

    //! Method which trigger 'StoolTrig':
    public void Trigger_StoolTrig()
    {
        // "StoolTrig" names no single stool state. It is passed through unchanged.
        gameObject.SendMessage("Trigger", "StoolTrig");
    }

    //! Method which trigger 'Trig_talk':
    public void Trigger_Trig_talk()
    {
        // The casing here is "Trig_talk", with a lowercase t, unlike the "Talk" state. It has to
        // match the package exactly.
        gameObject.SendMessage("Trigger", "Trig_talk");
    }

    //! 3d apply movement delegate - can be implemented be derived controllers to provide
    //! sg_Apply3dMovement with a method that moves the desired Unity Transform in world.
    public virtual bool ApplyMovement(Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget)
    {
        // The default movement handler does nothing and returns false. A derived controller
        // overrides this to move movementTarget itself, and the result is handed back to the
        // movement delegate registered in Start.
        return false;
    }

    //! The Reset function is where we auto-connect the library asset.
    //! NOTE: This runs in the editor
    public override void Reset ()
    {
        // Base reset runs first so that the library asset chosen below is the final value and is
        // not overwritten by the base class.
        base.Reset ();

        // Loaded assets are searched as well as scene objects, so the library can be found in the
        // editor even when no instance of it sits in the scene.
        SageLibraryAsset[] sladArray = (SageLibraryAsset[])FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));
        for(int a=0;a<sladArray.Length;a++)
        {
            // The name match ignores case and uses the current culture's rules. If nothing is
            // named this way, libraryAsset keeps whatever value base.Reset left in it.
            if(sladArray[a].name.Equals("DocSL", StringComparison.CurrentCultureIgnoreCase))
            {
                libraryAsset = sladArray[a];
                // Only the first matching asset is taken. Any later asset with the same name,
                // differing only in case, is ignored, and which one comes first depends on the
                // order the search returns.
                break;
            }
        }
    }

    //! Automatically register state delegate methods 
    protected virtual void Start ()
    {
        //Register state delegates for SM state changes
        SetStateEnteredDelegate("Default","BBoB",new SageStateEnteredDelegate(On_DefaultSM_BBoBState_Entered));
        // Every state is registered under its bare name, with no "State" suffix, so "BBoB" here
        // matches the strings used by the accessor methods above. A typo in either place only
        // breaks the hook for that one state.
        SetStateUpdatedDelegate("Default","BBoB",new SageStateUpdatedDelegate(On_DefaultSM_BBoBState_Updated));
        // The entered, updated and exited hooks are registered as a set for each state. A subclass
        // overriding any of the virtual On_ methods gets called through these delegates, never
        // directly.
        SetStateExitedDelegate("Default","BBoB",new SageStateExitedDelegate(On_DefaultSM_BBoBState_Exited));
        // "BBoB_wait" is its own state with its own hooks, even though no trigger below targets it
        // by name.
        SetStateEnteredDelegate("Default","BBoB_wait",new SageStateEnteredDelegate(On_DefaultSM_BBoB_waitState_Entered));
        SetStateUpdatedDelegate("Default","BBoB_wait",new SageStateUpdatedDelegate(On_DefaultSM_BBoB_waitState_Updated));
        SetStateExitedDelegate("Default","BBoB_wait",new SageStateExitedDelegate(On_DefaultSM_BBoB_waitState_Exited));
        SetStateEnteredDelegate("Default","BeanbagSit",new SageStateEnteredDelegate(On_DefaultSM_BeanbagSitState_Entered));
        SetStateUpdatedDelegate("Default","BeanbagSit",new SageStateUpdatedDelegate(On_DefaultSM_BeanbagSitState_Updated));
        SetStateExitedDelegate("Default","BeanbagSit",new SageStateExitedDelegate(On_DefaultSM_BeanbagSitState_Exited));
        SetStateEnteredDelegate("Default","Cuddle",new SageStateEnteredDelegate(On_DefaultSM_CuddleState_Entered));
        SetStateUpdatedDelegate("Default","Cuddle",new SageStateUpdatedDelegate(On_DefaultSM_CuddleState_Updated));
        SetStateExitedDelegate("Default","Cuddle",new SageStateExitedDelegate(On_DefaultSM_CuddleState_Exited));
        SetStateEnteredDelegate("Default","FixLambie",new SageStateEnteredDelegate(On_DefaultSM_FixLambieState_Entered));
        SetStateUpdatedDelegate("Default","FixLambie",new SageStateUpdatedDelegate(On_DefaultSM_FixLambieState_Updated));
        SetStateExitedDelegate("Default","FixLambie",new SageStateExitedDelegate(On_DefaultSM_FixLambieState_Exited));
        SetStateEnteredDelegate("Default","FixMarvin",new SageStateEnteredDelegate(On_DefaultSM_FixMarvinState_Entered));
        SetStateUpdatedDelegate("Default","FixMarvin",new SageStateUpdatedDelegate(On_DefaultSM_FixMarvinState_Updated));
        SetStateExitedDelegate("Default","FixMarvin",new SageStateExitedDelegate(On_DefaultSM_FixMarvinState_Exited));
        // The stool states (GetOnStool, StoolIdle, StoolRoll, StoolSpin, GetOffStool) each get
        // separate hooks, so logic meant for "while on the stool" has to be spread across all of
        // them.
        SetStateEnteredDelegate("Default","GetOffStool",new SageStateEnteredDelegate(On_DefaultSM_GetOffStoolState_Entered));
        SetStateUpdatedDelegate("Default","GetOffStool",new SageStateUpdatedDelegate(On_DefaultSM_GetOffStoolState_Updated));
        SetStateExitedDelegate("Default","GetOffStool",new SageStateExitedDelegate(On_DefaultSM_GetOffStoolState_Exited));
        SetStateEnteredDelegate("Default","GetOnStool",new SageStateEnteredDelegate(On_DefaultSM_GetOnStoolState_Entered));
        SetStateUpdatedDelegate("Default","GetOnStool",new SageStateUpdatedDelegate(On_DefaultSM_GetOnStoolState_Updated));
        SetStateExitedDelegate("Default","GetOnStool",new SageStateExitedDelegate(On_DefaultSM_GetOnStoolState_Exited));
        // Idle, IdleToWalk, Walk and WalkToIdle are four separate states. Code watching for
        // walking must handle the two transition states as well.
        SetStateEnteredDelegate("Default","Idle",new SageStateEnteredDelegate(On_DefaultSM_IdleState_Entered));
        SetStateUpdatedDelegate("Default","Idle",new SageStateUpdatedDelegate(On_DefaultSM_IdleState_Updated));
        SetStateExitedDelegate("Default","Idle",new SageStateExitedDelegate(On_DefaultSM_IdleState_Exited));
        SetStateEnteredDelegate("Default","IdleToWalk",new SageStateEnteredDelegate(On_DefaultSM_IdleToWalkState_Entered));
        SetStateUpdatedDelegate("Default","IdleToWalk",new SageStateUpdatedDelegate(On_DefaultSM_IdleToWalkState_Updated));
        SetStateExitedDelegate("Default","IdleToWalk",new SageStateExitedDelegate(On_DefaultSM_IdleToWalkState_Exited));
        SetStateEnteredDelegate("Default","Mobile",new SageStateEnteredDelegate(On_DefaultSM_MobileState_Entered));
        SetStateUpdatedDelegate("Default","Mobile",new SageStateUpdatedDelegate(On_DefaultSM_MobileState_Updated));
        SetStateExitedDelegate("Default","Mobile",new SageStateExitedDelegate(On_DefaultSM_MobileState_Exited));
        SetStateEnteredDelegate("Default","Scale",new SageStateEnteredDelegate(On_DefaultSM_ScaleState_Entered));
        SetStateUpdatedDelegate("Default","Scale",new SageStateUpdatedDelegate(On_DefaultSM_ScaleState_Updated));
        SetStateExitedDelegate("Default","Scale",new SageStateExitedDelegate(On_DefaultSM_ScaleState_Exited));
        SetStateEnteredDelegate("Default","StoolIdle",new SageStateEnteredDelegate(On_DefaultSM_StoolIdleState_Entered));
        SetStateUpdatedDelegate("Default","StoolIdle",new SageStateUpdatedDelegate(On_DefaultSM_StoolIdleState_Updated));
        SetStateExitedDelegate("Default","StoolIdle",new SageStateExitedDelegate(On_DefaultSM_StoolIdleState_Exited));
        SetStateEnteredDelegate("Default","StoolRoll",new SageStateEnteredDelegate(On_DefaultSM_StoolRollState_Entered));
        SetStateUpdatedDelegate("Default","StoolRoll",new SageStateUpdatedDelegate(On_DefaultSM_StoolRollState_Updated));
        SetStateExitedDelegate("Default","StoolRoll",new SageStateExitedDelegate(On_DefaultSM_StoolRollState_Exited));
        SetStateEnteredDelegate("Default","StoolSpin",new SageStateEnteredDelegate(On_DefaultSM_StoolSpinState_Entered));
        SetStateUpdatedDelegate("Default","StoolSpin",new SageStateUpdatedDelegate(On_DefaultSM_StoolSpinState_Updated));
        SetStateExitedDelegate("Default","StoolSpin",new SageStateExitedDelegate(On_DefaultSM_StoolSpinState_Exited));
        SetStateEnteredDelegate("Default","Talk",new SageStateEnteredDelegate(On_DefaultSM_TalkState_Entered));
        SetStateUpdatedDelegate("Default","Talk",new SageStateUpdatedDelegate(On_DefaultSM_TalkState_Updated));
        SetStateExitedDelegate("Default","Talk",new SageStateExitedDelegate(On_DefaultSM_TalkState_Exited));
        SetStateEnteredDelegate("Default","Walk",new SageStateEnteredDelegate(On_DefaultSM_WalkState_Entered));
        SetStateUpdatedDelegate("Default","Walk",new SageStateUpdatedDelegate(On_DefaultSM_WalkState_Updated));
        SetStateExitedDelegate("Default","Walk",new SageStateExitedDelegate(On_DefaultSM_WalkState_Exited));
        SetStateEnteredDelegate("Default","WalkToIdle",new SageStateEnteredDelegate(On_DefaultSM_WalkToIdleState_Entered));
        SetStateUpdatedDelegate("Default","WalkToIdle",new SageStateUpdatedDelegate(On_DefaultSM_WalkToIdleState_Updated));
        // Because registration happens in Start, no hook fires for a state change made before
        // Start has run. A derived class that declares its own Start must call base.Start, or none
        // of these hooks, nor the movement delegate below, get connected.
        SetStateExitedDelegate("Default","WalkToIdle",new SageStateExitedDelegate(On_DefaultSM_WalkToIdleState_Exited));

        //Apply movement delegate to allow sg_Apply3dMovement the opportunity to handle
        //app specific movement behaviors (e.g.: a PC trying to move through another PC).
        SetApplyMovementDelegate(new SageApplyMovementDelegate(ApplyMovement));
    }
}
