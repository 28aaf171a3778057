// The SAGE library's graphs: a graph fades in when started and out when stopped, and runs its nodes
// each frame meanwhile. A graph nested in a state (a blend graph, a state machine) is hosted by
// that state's slot, and its weight is the host's times its own.
using System.Collections.Generic;
using UnityEngine;

namespace SageInternal
{
	public class SageBaseGraph : ISageGraph
	{
		protected float m_fBaseWeight = 1f;
		readonly SageFade m_oFade = new SageFade(0f);
		SageLibrary m_oLibrary;
		// The state slot that hosts this graph; none for a library's top state machines.
		internal SageBaseStateNodeSlot HostSlot;

		public SageBaseGraph(SageGraphType graphType)
		{
		}

		public List<SageBaseNode> Nodes { get; } = new List<SageBaseNode>();

		public SageGraphConfig Config { get; private set; } = new SageGraphConfig();

		public SageStatus Status { get; private set; }

		internal SageLibrary Library
		{
			get { return HostSlot != null ? HostSlot.Parent.Graph.Library : m_oLibrary; }
			set { m_oLibrary = value; }
		}

		// A top machine is named in the library; a nested one after the state that hosts it.
		internal string Name
		{
			get { return HostSlot != null ? ((SageBaseStateNode)HostSlot.Parent).Name : Config.Strings.Get("Name", string.Empty); }
		}

		internal bool Running
		{
			get { return Status == SageStatus.Starting || Status == SageStatus.Active; }
		}

		public ISageGraph ParentGraph
		{
			get { return HostSlot != null ? HostSlot.Parent.Graph : null; }
		}

		public SageStateGraph ParentStateGraph
		{
			get
			{
				var graph = (SageBaseGraph)ParentGraph;
				while (graph != null && !(graph is SageStateGraph))
				{
					graph = (SageBaseGraph)graph.ParentGraph;
				}
				return (SageStateGraph)graph;
			}
		}

		public SageBlendGraph ParentBlendGraph
		{
			get { return ParentGraph as SageBlendGraph; }
		}

		public float BaseWeight
		{
			get { return m_fBaseWeight; }
			set { m_fBaseWeight = value; }
		}

		public virtual float FinalWeight
		{
			get { return m_fBaseWeight * m_oFade.Value; }
		}

		internal float EffectiveWeight
		{
			get { return FinalWeight * (HostSlot != null ? HostSlot.EffectiveWeight : 1f); }
		}

		public virtual void PostInit()
		{
			foreach (var node in Nodes)
			{
				foreach (var slot in node.Slots)
				{
					slot.PostInit();
				}
			}
		}

		// Fades the graph in over the time; a stopped graph starts afresh.
		internal void Start(float startTime)
		{
			if (Status != SageStatus.Active)
			{
				Fade(1f, startTime, SageStatus.Starting, SageStatus.Active);
			}
		}

		public virtual void Stop(float stopTime)
		{
			if (Status != SageStatus.Stopped)
			{
				Fade(0f, stopTime, SageStatus.Stopping, SageStatus.Stopped);
			}
		}

		void Fade(float weight, float time, SageStatus during, SageStatus after)
		{
			m_oFade.To(weight, time);
			SetStatus(during);
			if (m_oFade.Done)
			{
				SetStatus(after);
			}
		}

		public virtual void Update(float deltaTime)
		{
			if (Status == SageStatus.Stopped)
			{
				return;
			}
			m_oFade.Advance(deltaTime);
			if (m_oFade.Done)
			{
				SetStatus(Status == SageStatus.Stopping ? SageStatus.Stopped : SageStatus.Active);
			}
			for (int i = 0; i < Nodes.Count && Status != SageStatus.Stopped; i++)
			{
				Nodes[i].Update(deltaTime);
			}
		}

		// A stopping graph counts as done; a running one while any of its slots still plays.
		public virtual bool IsAnyChildActive()
		{
			if (!Running)
			{
				return false;
			}
			foreach (var node in Nodes)
			{
				foreach (var slot in node.Slots)
				{
					if (slot.IsActive)
					{
						return true;
					}
				}
			}
			return false;
		}

		public virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			foreach (var node in Nodes)
			{
				foreach (var slot in node.Slots)
				{
					slot.OnGraphStatusChanged(oldStatus, newStatus);
				}
			}
		}

		public virtual void ReadFromConfig(SageGraphConfig config, bool pasteOperation)
		{
			Config = config;
		}

		public virtual SageGraphConfig WriteToConfig()
		{
			return Config;
		}

		void SetStatus(SageStatus status)
		{
			if (status != Status)
			{
				var old = Status;
				Status = status;
				OnGraphStatusChanged(old, status);
			}
		}
	}

	// A graph of clips and blend nodes that a state plays together.
	public class SageBlendGraph : SageBaseGraph
	{
		public SageBlendGraph() : base(SageGraphType.Blend)
		{
		}
	}

	// A value moving to its target at the speed that gets it there in the time given.
	class SageFade
	{
		public float Value;
		public float Target;
		float speed;

		public SageFade(float value)
		{
			Value = Target = value;
		}

		public bool Done
		{
			get { return Value == Target; }
		}

		// The same target again leaves the fade under way as it is; no time gets there at once.
		public void To(float target, float time)
		{
			if (time <= 0f)
			{
				Value = Target = target;
			}
			else if (target != Target)
			{
				Target = target;
				speed = Mathf.Abs(target - Value) / time;
			}
		}

		public void Advance(float deltaTime)
		{
			float step = speed * deltaTime;
			Value = Target > Value ? Mathf.Min(Value + step, Target) : Mathf.Max(Value - step, Target);
		}
	}

	// The fewest-step way through a state machine's links from one state to another. Condition
	// states are passed through, and left out of the way.
	public static class SageStatePathfinder
	{
		public static List<SageBaseStateNode> GetPath(SageStateGraph graph, SageBaseStateNode from, SageBaseStateNode to)
		{
			if (from == null || to == null)
			{
				return null;
			}
			var previous = new Dictionary<SageBaseStateNode, SageBaseStateNode> { { from, null } };
			var queue = new Queue<SageBaseStateNode>();
			queue.Enqueue(from);
			while (queue.Count > 0 && !previous.ContainsKey(to))
			{
				var state = queue.Dequeue();
				foreach (var output in state.StateSlot.Outputs)
				{
					foreach (var link in output.Links)
					{
						var next = link.Target.Parent.Parent as SageBaseStateNode;
						if (next != null && !previous.ContainsKey(next))
						{
							previous[next] = state;
							queue.Enqueue(next);
						}
					}
				}
			}
			if (!previous.ContainsKey(to))
			{
				return null;
			}
			var path = new List<SageBaseStateNode>();
			for (var state = to; state != null; state = previous[state])
			{
				if (!(state is SageConditionStateNode) || state == to)
				{
					path.Insert(0, state);
				}
			}
			return path;
		}
	}

	public class SageMixingTransfrom
	{
		public Transform m_oTransform;
		public bool m_bRecursive;

		public SageMixingTransfrom(Transform transform, bool recursive)
		{
			m_oTransform = transform;
			m_bRecursive = recursive;
		}
	}

	public class SageMixingTransfromConfig
	{
		public string m_szName;
		public bool m_bRecursive;

		public SageMixingTransfromConfig(string name, bool recursive)
		{
			m_szName = name;
			m_bRecursive = recursive;
		}
	}
}
