// The SAGE library's node side: the kinds of graphs, nodes, slots and ports, the settings they read
// and write, the ports and links between slots, and the factory that makes them by kind.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SageInternal
{
	public enum SageGraphType
	{
		State,
		Blend
	}

	public enum SageStatus
	{
		Stopped,
		Starting,
		Active,
		Stopping
	}

	public enum SageNodeType
	{
		AnimListState,
		AnimationClip,
		BlendGraphState,
		ConditionState,
		DirectionBlend,
		FloatBlend,
		FloatMin,
		StateMachineState,
		ParallelStateMachineState
	}

	public enum SageNodeSlotType
	{
		AnimListState,
		AnimListStateCollection,
		AnimationClip,
		BlendGraphState,
		ConditionState,
		DirectionBlend,
		FloatBlendController,
		FloatBlendEntry,
		FloatMin,
		StateMachineState,
		ParallelStateMachineState
	}

	public enum SageNodePortType
	{
		Base
	}

	// State ports carry no value: they link a state to the states it may move on to.
	public enum SageVariableType
	{
		Float,
		State
	}

	public enum SageNodePortDirection
	{
		Input,
		Output
	}

	public delegate SageBaseNode CreateNodeDelegate(SageNodeConfig nodeConfig);

	public delegate SageBaseNodeSlot CreateNodeSlotDelegate(SageNodeSlotConfig nodeSlotConfig);

	public class SageNodeDefinition
	{
		internal readonly CreateNodeDelegate create;

		public SageNodeDefinition(CreateNodeDelegate create)
		{
			this.create = create;
		}
	}

	public class SageNodeSlotDefinition
	{
		internal readonly CreateNodeSlotDelegate create;

		public SageNodeSlotDefinition(CreateNodeSlotDelegate create)
		{
			this.create = create;
		}
	}

	// The values of one type in a config. The four tables of a config share one store of text, as
	// the library's files hold them.
	public class SageConfigTable<T>
	{
		readonly Dictionary<string, string> values;

		internal SageConfigTable(Dictionary<string, string> values)
		{
			this.values = values;
		}

		public T Get(string key, T defaultValue)
		{
			string text;
			return values.TryGetValue(key, out text) ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
		}

		public void Set(string key, T value)
		{
			values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	// The settings of a graph, a node or a slot.
	public abstract class SageConfig
	{
		internal readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public readonly SageConfigTable<float> Floats;
		public readonly SageConfigTable<int> Ints;
		public readonly SageConfigTable<bool> Bools;
		public readonly SageConfigTable<string> Strings;

		protected SageConfig()
		{
			Floats = new SageConfigTable<float>(values);
			Ints = new SageConfigTable<int>(values);
			Bools = new SageConfigTable<bool>(values);
			Strings = new SageConfigTable<string>(values);
		}
	}

	public class SageGraphConfig : SageConfig
	{
	}

	public class SageNodeConfig : SageConfig
	{
	}

	public class SageNodeSlotConfig : SageConfig
	{
	}

	public interface ISageConfigOwner
	{
	}

	public interface ISageNodePort
	{
		SageVariableType VariableType { get; }
		object Value { get; set; }
	}

	public interface ISageNodeLink
	{
		SageNodePort Target { get; }
	}

	public interface ISageNode
	{
		List<SageBaseNodeSlot> Slots { get; }
	}

	public interface ISageGraph
	{
		ISageGraph ParentGraph { get; }
	}

	public interface ISageStateGraph : ISageGraph
	{
		List<SageBaseNode> Nodes { get; }
		List<SageMixingTransfromConfig> MixingTransformConfigs { get; }
		bool StartActive { get; }
	}

	// A port of a slot. A value set on an output goes on along its links to the inputs they reach;
	// a value reaching an input, or set on it, is handed to the input's slot.
	public class SageNodePort : ISageNodePort
	{
		internal SageNodePortDirection direction;
		object m_oValue;

		public SageBaseNodeSlot Parent { get; internal set; }

		public SageVariableType VariableType { get; internal set; }

		public List<ISageNodeLink> Links { get; } = new List<ISageNodeLink>();

		public object Value
		{
			get { return m_oValue; }
			set
			{
				if (direction == SageNodePortDirection.Input)
				{
					Receive(this, value);
					return;
				}
				m_oValue = value;
				foreach (var link in Links)
				{
					link.Target.Receive(this, value);
				}
			}
		}

		internal void Receive(ISageNodePort source, object value)
		{
			m_oValue = value;
			Parent.OnInputValueChanged(source, Parent.Inputs.IndexOf(this), value);
		}
	}

	class SageNodeLink : ISageNodeLink
	{
		public SageNodePort Target { get; set; }
	}

	public static class SageFactory
	{
		static readonly Dictionary<SageNodeType, SageNodeDefinition> nodeTypes = new Dictionary<SageNodeType, SageNodeDefinition>();
		static readonly Dictionary<SageNodeSlotType, SageNodeSlotDefinition> slotTypes = new Dictionary<SageNodeSlotType, SageNodeSlotDefinition>();

		// Whether the library's editor tools are looking at a graph outside play mode.
		public static bool LibraryDebugActive;

		public static void RegisterNodeType(SageNodeType type, SageNodeDefinition definition)
		{
			nodeTypes[type] = definition;
		}

		public static void RegisterNodeSlotType(SageNodeSlotType type, SageNodeSlotDefinition definition)
		{
			slotTypes[type] = definition;
		}

		// A node of the kind, added to the graph with its slots, then given its settings.
		internal static SageBaseNode CreateNode(SageBaseGraph graph, SageNodeType type, SageNodeConfig config)
		{
			var node = nodeTypes[type].create(config);
			node.Graph = graph;
			graph.Nodes.Add(node);
			node.Init();
			node.ReadFromConfig(config);
			return node;
		}

		// A slot of the kind, added to the node with all its ports; no slot for a kind nobody
		// registered.
		public static SageBaseNodeSlot CreateNodeSlot(SageBaseNode node, SageNodeSlotType type)
		{
			SageNodeSlotDefinition definition;
			if (!slotTypes.TryGetValue(type, out definition))
			{
				return null;
			}
			var slot = definition.create(new SageNodeSlotConfig());
			slot.Parent = node;
			node.Slots.Add(slot);
			slot.Init();
			slot.EnsureAllPortsCreated();
			return slot;
		}

		public static SageNodePort CreateNodePort(SageBaseNodeSlot slot, SageNodePortType portType, SageVariableType variableType, SageNodePortDirection direction)
		{
			var port = new SageNodePort { Parent = slot, VariableType = variableType, direction = direction };
			(direction == SageNodePortDirection.Input ? slot.Inputs : slot.Outputs).Add(port);
			return port;
		}
	}
}
