// The SAGE controller: a character's Animation driven by the state machines of its library asset,
// which the generated *SL_BaseController classes reach by name; and the asset itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using SageInternal;
using UnityEngine;

public delegate void SageStateEnteredDelegate();

public delegate void SageStateExitedDelegate();

public delegate void SageStateUpdatedDelegate(float deltaTime);

public delegate bool SageApplyMovementDelegate(Vector3 movementAmount, Vector3 rotationAmount, GameObject movementTarget);

// A library of state machines, with their states, clips and trigger transitions, as its XML file
// (Resources/Sage/<name>.xml) holds them.
public class SageLibraryAsset : ScriptableObject
{
	internal XElement Root;

	// Host-side, as the scene would hold it: the asset of the library of that name, loaded from the
	// program's Resources/Sage folder.
	public static SageLibraryAsset Load(string name)
	{
		var asset = CreateInstance<SageLibraryAsset>();
		asset.name = name;
		asset.Root = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Sage", name + ".xml"));
		return asset;
	}
}

public abstract class SageController : MonoBehaviour
{
	public SageLibraryAsset libraryAsset;
	public Animation animationTarget;
	public GameObject movementTarget;

	SageLibrary m_oLibrary;
	SageApplyMovementDelegate m_oApplyMovement;
	readonly Dictionary<string, SageStateEnteredDelegate> m_oEntered = new Dictionary<string, SageStateEnteredDelegate>();
	readonly Dictionary<string, SageStateUpdatedDelegate> m_oUpdated = new Dictionary<string, SageStateUpdatedDelegate>();
	readonly Dictionary<string, SageStateExitedDelegate> m_oExited = new Dictionary<string, SageStateExitedDelegate>();

	// The machines, built from the library asset once there is one: in Awake when the scene has
	// assigned it, or else at the first call that needs them.
	SageLibrary Library()
	{
		if (m_oLibrary == null && libraryAsset != null)
		{
			m_oLibrary = new SageLibrary(libraryAsset.Root, animationTarget);
		}
		return m_oLibrary;
	}

	SageStateGraph Machine(string stateMachine)
	{
		return Library() != null ? m_oLibrary.Machine(stateMachine) : null;
	}

	protected void Awake()
	{
		Library();
	}

	// The machines stop with the controller, and the target's clips with them.
	protected void OnDestroy()
	{
		if (m_oLibrary != null)
		{
			m_oLibrary.Stop();
		}
	}

	// Connects the animation and the object moved in the controller's own object.
	public virtual void Reset()
	{
		animationTarget = GetComponentInChildren<Animation>();
		movementTarget = gameObject;
	}

	// Runs the machines a frame, then the delegates of the states. No node of the library moves the
	// character, so the movement handed to the movement delegate is none.
	public virtual void Update()
	{
		if (Library() == null)
		{
			return;
		}
		m_oLibrary.Update(Time.deltaTime);
		Dispatch();
		if (m_oApplyMovement != null)
		{
			m_oApplyMovement(Vector3.zero, Vector3.zero, movementTarget);
		}
	}

	// The current state's name, or nothing while the machine is not active.
	public string GetStateMachineCurrentState(string stateMachine)
	{
		var machine = Machine(stateMachine);
		return machine != null && machine.Running ? machine.CurrentState : string.Empty;
	}

	public bool IsStateMachineActive(string stateMachine)
	{
		var machine = Machine(stateMachine);
		return machine != null && machine.Running;
	}

	// Fades the machine in over the default pose.
	public void StartStateMachine(string stateMachine, float transitionTime)
	{
		var machine = Machine(stateMachine);
		if (machine != null)
		{
			machine.Start(transitionTime);
			Dispatch();
		}
	}

	// As the generated controllers say, the transition time does nothing: the machine stops at once.
	public void StopStateMachine(string stateMachine, float transitionTime)
	{
		var machine = Machine(stateMachine);
		if (machine != null)
		{
			machine.Stop(0f);
			Dispatch();
		}
	}

	// Goes along the machine's links to the state.
	public void TransistionToState(string stateMachine, string state, bool allowStateRestart = false)
	{
		var machine = Machine(stateMachine);
		if (machine != null)
		{
			machine.TransitionToState(state, allowStateRestart);
			Dispatch();
		}
	}

	// Cross-fades straight to the state.
	public void ForceState(string stateMachine, string state, float transitionTime = 0.001f, bool allowStateRestart = false)
	{
		var machine = Machine(stateMachine);
		if (machine != null)
		{
			machine.ForceState(state, transitionTime, allowStateRestart);
			Dispatch();
		}
	}

	public float GetFloat(string name)
	{
		return Library() != null ? m_oLibrary.GetFloat(name) : 0f;
	}

	public void SetFloat(string name, float value)
	{
		if (Library() != null)
		{
			m_oLibrary.SetFloat(name, value);
		}
	}

	public void SetStateEnteredDelegate(string stateMachine, string state, SageStateEnteredDelegate entered)
	{
		m_oEntered[stateMachine + "/" + state] = entered;
	}

	public void SetStateUpdatedDelegate(string stateMachine, string state, SageStateUpdatedDelegate updated)
	{
		m_oUpdated[stateMachine + "/" + state] = updated;
	}

	public void SetStateExitedDelegate(string stateMachine, string state, SageStateExitedDelegate exited)
	{
		m_oExited[stateMachine + "/" + state] = exited;
	}

	public void SetApplyMovementDelegate(SageApplyMovementDelegate applyMovement)
	{
		m_oApplyMovement = applyMovement;
	}

	// The message that every Trigger_* method sends: each active machine with a transition of that
	// name takes it.
	void Trigger(string triggerName)
	{
		if (Library() != null)
		{
			m_oLibrary.Trigger(triggerName);
			Dispatch();
		}
	}

	// Hands the states' events, in order, to the delegates registered for them. A delegate may
	// change states itself; the events of that follow on.
	void Dispatch()
	{
		var events = m_oLibrary.Events;
		while (events.Count > 0)
		{
			var e = events[0];
			events.RemoveAt(0);
			string key = e.Slot.Parent.Graph.Name + "/" + ((SageBaseStateNode)e.Slot.Parent).Name;
			SageStateEnteredDelegate entered;
			SageStateUpdatedDelegate updated;
			SageStateExitedDelegate exited;
			if (e.Kind == SageStateEvent.Entered && m_oEntered.TryGetValue(key, out entered))
			{
				entered();
			}
			else if (e.Kind == SageStateEvent.Updated && m_oUpdated.TryGetValue(key, out updated))
			{
				updated(e.DeltaTime);
			}
			else if (e.Kind == SageStateEvent.Exited && m_oExited.TryGetValue(key, out exited))
			{
				exited();
			}
		}
	}
}

namespace SAGE
{
	// Marks the namespace that a generated controller names in its using lines.
	internal static class SageNamespace
	{
	}
}

namespace SageLibraries
{
	// Marks the namespace that a generated controller names in its using lines.
	internal static class SageNamespace
	{
	}
}
