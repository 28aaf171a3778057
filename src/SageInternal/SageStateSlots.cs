// The SAGE library's states and clips: the slot every state has (a blend graph, a nested or
// parallel state machine, a condition), and the slot that plays a clip of the animation target.
using System;
using UnityEngine;

namespace SageInternal
{
	// A state of a state machine. Started, it fades in and runs its graph from the beginning;
	// stopped, it fades out and then stops its graph. Its input weight, which the machine sets when
	// it sits in a blend graph, scales it too. Its library hears when it is entered, updated and
	// exited.
	public abstract class SageBaseStateNodeSlot : SageBaseNodeSlot
	{
		readonly SageFade m_oFade = new SageFade(0f);
		readonly SageFade m_oInput = new SageFade(1f);

		public float InCost { get; set; }

		public float InTime { get; set; }

		public float OutTime { get; set; }

		public WrapMode WrapMode { get; set; } = WrapMode.Once;

		public SageStatus Status { get; private set; }

		public bool StateStarted
		{
			get { return Status == SageStatus.Starting || Status == SageStatus.Active; }
		}

		// Whether the state has played out; a looping one never does.
		public virtual bool IsFinished
		{
			get { return false; }
		}

		// The graph the state runs, if any.
		internal virtual SageBaseGraph Nested
		{
			get { return null; }
		}

		internal bool Looping
		{
			get { return WrapMode == WrapMode.Loop || WrapMode == WrapMode.PingPong || WrapMode == WrapMode.ClampForever; }
		}

		internal float EffectiveWeight
		{
			get { return m_oFade.Value * m_oInput.Value * Parent.Graph.EffectiveWeight; }
		}

		internal override bool IsActive
		{
			get { return Status != SageStatus.Stopped; }
		}

		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.State, SageNodePortDirection.Input);
			SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.State, SageNodePortDirection.Output);
		}

		public override void PostInit()
		{
			base.PostInit();
			if (Nested != null)
			{
				Nested.PostInit();
			}
		}

		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);
			InCost = Config.Floats.Get("InCost", InCost);
			InTime = Config.Floats.Get("InTime", InTime);
			OutTime = Config.Floats.Get("OutTime", OutTime);
			WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), Config.Strings.Get("WrapMode", WrapMode.ToString()));
		}

		public void Start(float time)
		{
			if (!StateStarted)
			{
				if (Nested != null)
				{
					Nested.Stop(0f);
					Nested.Start(0f);
				}
				Parent.Graph.Library.Queue(this, SageStateEvent.Entered, 0f);
			}
			m_oFade.To(1f, time);
			Status = m_oFade.Done ? SageStatus.Active : SageStatus.Starting;
		}

		public void Stop(float time)
		{
			if (Status == SageStatus.Stopped)
			{
				return;
			}
			if (StateStarted)
			{
				Parent.Graph.Library.Queue(this, SageStateEvent.Exited, 0f);
			}
			m_oFade.To(0f, time);
			Status = SageStatus.Stopping;
			if (m_oFade.Done)
			{
				Status = SageStatus.Stopped;
				if (Nested != null)
				{
					Nested.Stop(0f);
				}
			}
		}

		// Inside a blend graph a state runs while its input weight is above nothing.
		public void SetTargetInputWeight(float weight, float time)
		{
			m_oInput.To(weight, time);
			if (weight > 0f && !StateStarted)
			{
				Start(0f);
			}
		}

		internal override void UpdateSlot(float deltaTime)
		{
			if (Status == SageStatus.Stopped)
			{
				return;
			}
			m_oFade.Advance(deltaTime);
			m_oInput.Advance(deltaTime);
			if ((Status == SageStatus.Stopping && m_oFade.Done) || (m_oInput.Target == 0f && m_oInput.Done))
			{
				Stop(0f);
				return;
			}
			if (m_oFade.Done)
			{
				Status = SageStatus.Active;
			}
			if (StateStarted)
			{
				Parent.Graph.Library.Queue(this, SageStateEvent.Updated, deltaTime);
			}
			if (Nested != null)
			{
				Nested.Update(deltaTime);
			}
		}

		internal override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			if (newStatus == SageStatus.Stopped)
			{
				Stop(0f);
			}
		}
	}

	// A state that plays a blend graph; it has played out when none of the graph's clips still plays.
	public class SageBlendGraphStateNodeSlot : SageBaseStateNodeSlot
	{
		public SageBlendGraph BlendGraph { get; private set; }

		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.BlendGraphState; }
		}

		public override bool IsFinished
		{
			get { return !Looping && !BlendGraph.IsAnyChildActive(); }
		}

		internal override SageBaseGraph Nested
		{
			get { return BlendGraph; }
		}

		public override void Init()
		{
			base.Init();
			BlendGraph = new SageBlendGraph { HostSlot = this };
		}
	}

	// The anim-list state's slot: a blend-graph state whose graph holds the listed clips.
	class SageAnimListStateNodeSlot : SageBlendGraphStateNodeSlot
	{
		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.AnimListState; }
		}
	}

	// A state that runs a state machine of its own; it has played out when that machine stops.
	public class SageStateMachineStateNode : SageBaseStateNode
	{
		public override SageNodeType NodeType
		{
			get { return SageNodeType.StateMachineState; }
		}

		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.StateMachineState);
		}
	}

	public class SageStateMachineStateNodeSlot : SageBaseStateNodeSlot
	{
		public SageStateGraph StateGraph { get; private set; }

		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.StateMachineState; }
		}

		public override bool IsFinished
		{
			get { return !Looping && !StateGraph.IsAnyChildActive(); }
		}

		internal override SageBaseGraph Nested
		{
			get { return StateGraph; }
		}

		public override void Init()
		{
			base.Init();
			StateGraph = new SageStateGraph { HostSlot = this };
		}
	}

	// A state machine that runs beside its parent's current state, started and stopped with the
	// parent.
	public class SageParallelStateMachineStateNode : SageStateMachineStateNode
	{
		public override SageNodeType NodeType
		{
			get { return SageNodeType.ParallelStateMachineState; }
		}

		// Its one slot is the parallel kind, in place of the slot the base would make.
		public override void Init()
		{
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.ParallelStateMachineState);
		}
	}

	public class SageParallelStateMachineStateNodeSlot : SageStateMachineStateNodeSlot
	{
		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.ParallelStateMachineState; }
		}

		public override void Init()
		{
			base.Init();
			StateGraph.Parallel = true;
		}
	}

	// A condition: satisfied while the float on its input lies within Min..Max. Linked from the
	// current state, a satisfied condition that is armed moves its machine on to the cheapest state
	// it links to. It re-arms whenever it is not satisfied. Never chosen as a state by cost, it
	// passes straight on when entered as one.
	public class SageConditionStateNodeSlot : SageBaseStateNodeSlot
	{
		float m_fMin = float.MinValue;
		float m_fMax = float.MaxValue;

		public SageConditionStateNodeSlot()
		{
			InCost = -1f;
			ReactionActive = true;
		}

		public bool ConditionSatisfied { get; private set; }

		public bool ConditionJustSatisfied { get; set; }

		public bool ReactionActive { get; set; }

		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.ConditionState; }
		}

		public override bool IsFinished
		{
			get { return true; }
		}

		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}

		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);
			m_fMin = Config.Floats.Get("Min", m_fMin);
			m_fMax = Config.Floats.Get("Max", m_fMax);
		}

		public override void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
			UpdateCondition();
		}

		public void UpdateCondition()
		{
			object value = Inputs[1].Value;
			bool satisfied = value != null && (float)value >= m_fMin && (float)value <= m_fMax;
			ConditionJustSatisfied = satisfied && !ConditionSatisfied;
			ConditionSatisfied = satisfied;
			if (!satisfied)
			{
				ReactionActive = true;
			}
		}

		public void Update(float deltaTime)
		{
			UpdateCondition();
			if (!ConditionSatisfied)
			{
				return;
			}
			SageBaseStateNode target = null;
			foreach (var link in Outputs[0].Links)
			{
				var state = link.Target.Parent.Parent as SageBaseStateNode;
				if (state != null && state.StateSlot.InCost >= 0f && (target == null || state.StateSlot.InCost < target.StateSlot.InCost))
				{
					target = state;
				}
			}
			if (target != null)
			{
				((SageStateGraph)Parent.Graph).TransitionToState(target);
			}
		}
	}

	// Plays one clip of the animation target while its graph runs, from the start each time the
	// graph starts. Its weight is its input's (whole when nothing is linked to it) times its
	// graph's. The config names the clip and its speed, and gives the length of a blank
	// placeholder clip to add when the target lacks it.
	public class SageAnimationClipNodeSlot : SageBaseNodeSlot
	{
		float m_fInputWeight = 1f;
		float m_fSpeed;
		float m_fTime;

		public AnimationState AnimState { get; private set; }

		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.AnimationClip; }
		}

		internal override bool IsActive
		{
			get { return AnimState != null && m_fTime < AnimState.length; }
		}

		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}

		public override void PostInit()
		{
			base.PostInit();
			var target = Parent.Graph.Library.AnimTarget;
			string clip = Config.Strings.Get("Clip", string.Empty);
			float length = Config.Floats.Get("Length", 0f);
			m_fSpeed = Config.Floats.Get("Speed", 1f);
			if (target == null)
			{
				return;
			}
			if (target[clip] == null && length > 0f)
			{
				target.AddClip(new AnimationClip(clip, length), clip);
			}
			AnimState = target[clip];
			if (AnimState == null)
			{
				Debug.LogError("[Sage] Unable to find animation clip \"" + clip + "\"!");
			}
		}

		public override void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
			m_fInputWeight = (float)value;
		}

		// A clip of a state that plays out holds its last pose while the state fades out.
		internal override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			if (AnimState == null)
			{
				return;
			}
			if (oldStatus == SageStatus.Stopped)
			{
				var host = Parent.Graph.HostSlot;
				var machine = Parent.Graph.ParentStateGraph;
				m_fTime = 0f;
				AnimState.time = 0f;
				AnimState.speed = m_fSpeed;
				AnimState.wrapMode = host.Looping ? host.WrapMode : WrapMode.ClampForever;
				AnimState.layer = machine.Layer;
				AnimState.blendMode = machine.BlendMode;
				AnimState.enabled = true;
				AnimState.weight = m_fInputWeight * Parent.Graph.EffectiveWeight;
			}
			else if (newStatus == SageStatus.Stopped)
			{
				AnimState.enabled = false;
				AnimState.weight = 0f;
			}
		}

		internal override void UpdateSlot(float deltaTime)
		{
			if (AnimState != null)
			{
				m_fTime += deltaTime * m_fSpeed;
				AnimState.weight = m_fInputWeight * Parent.Graph.EffectiveWeight;
			}
		}
	}
}
