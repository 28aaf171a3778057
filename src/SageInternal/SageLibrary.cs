// A controller's running copy of its SAGE library: the state machines built from the library's
// file for one animation target, the float attributes that feed their inputs, and the state events
// waiting for the controller's delegates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace SageInternal
{
	internal enum SageStateEvent
	{
		Entered,
		Updated,
		Exited
	}

	internal class SageLibrary
	{
		// Scales every machine's weight; nothing changes it.
		internal readonly float GlobalWeight = 1f;
		internal readonly Animation AnimTarget;
		internal readonly List<(SageBaseStateNodeSlot Slot, SageStateEvent Kind, float DeltaTime)> Events = new List<(SageBaseStateNodeSlot, SageStateEvent, float)>();
		readonly List<SageStateGraph> m_oTopMachines = new List<SageStateGraph>();
		readonly List<SageStateGraph> m_oMachines = new List<SageStateGraph>();
		readonly Dictionary<string, float> m_oFloats = new Dictionary<string, float>();
		readonly Dictionary<string, List<SageNodePort>> m_oAttributeInputs = new Dictionary<string, List<SageNodePort>>();

		static SageLibrary()
		{
			SageAnimListStateNode.Register();
			SageAnimationClipNode.Register();
			SageBlendGraphStateNode.Register();
			SageConditionStateNode.Register();
			SageDirectionBlendNode.Register();
			SageFloatBlendNode.Register();
			SageFloatMinNode.Register();
			SageDirectionBlendNodeSlot.Register();
			SageFloatBlendControllerNodeSlot.Register();
			SageFloatBlendEntryNodeSlot.Register();
			SageFloatMinNodeSlot.Register();
			SageFactory.RegisterNodeType(SageNodeType.StateMachineState, new SageNodeDefinition(config => new SageStateMachineStateNode()));
			SageFactory.RegisterNodeType(SageNodeType.ParallelStateMachineState, new SageNodeDefinition(config => new SageParallelStateMachineStateNode()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.AnimListState, new SageNodeSlotDefinition(config => new SageAnimListStateNodeSlot()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.BlendGraphState, new SageNodeSlotDefinition(config => new SageBlendGraphStateNodeSlot()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.StateMachineState, new SageNodeSlotDefinition(config => new SageStateMachineStateNodeSlot()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.ParallelStateMachineState, new SageNodeSlotDefinition(config => new SageParallelStateMachineStateNodeSlot()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.ConditionState, new SageNodeSlotDefinition(config => new SageConditionStateNodeSlot()));
			SageFactory.RegisterNodeSlotType(SageNodeSlotType.AnimationClip, new SageNodeSlotDefinition(config => new SageAnimationClipNodeSlot()));
		}

		// Builds the machines and starts those that start active.
		internal SageLibrary(XElement library, Animation animTarget)
		{
			AnimTarget = animTarget;
			foreach (var element in library.Elements("Graph"))
			{
				var machine = new SageStateGraph { Library = this };
				Load(machine, element);
				m_oTopMachines.Add(machine);
			}
			foreach (var machine in m_oTopMachines)
			{
				machine.PostInit();
			}
			foreach (var attribute in m_oAttributeInputs.Keys.ToArray())
			{
				SetFloat(attribute, GetFloat(attribute));
			}
			foreach (var machine in m_oTopMachines.Where(m => m.StartActive))
			{
				machine.Start(0f);
			}
		}

		// A graph's nodes, in order, each with its slots in order (a slot past the node's own is
		// added by its Type) and the graph a slot holds; then the links between the slots; then the
		// graph's settings. A link goes From an output To an input, or from a float Attribute to an
		// input. Every element's other attributes are its config.
		void Load(SageBaseGraph graph, XElement element)
		{
			foreach (var nodeElement in element.Elements("Node"))
			{
				var node = SageFactory.CreateNode(graph, Kind<SageNodeType>(nodeElement), Read<SageNodeConfig>(nodeElement));
				int index = 0;
				foreach (var slotElement in nodeElement.Elements("Slot"))
				{
					var slot = index < node.Slots.Count ? node.Slots[index] : SageFactory.CreateNodeSlot(node, Kind<SageNodeSlotType>(slotElement));
					index++;
					slot.ReadFromConfig(Read<SageNodeSlotConfig>(slotElement));
					if (slotElement.Element("Graph") != null)
					{
						Load(((SageBaseStateNodeSlot)slot).Nested, slotElement.Element("Graph"));
					}
				}
			}
			foreach (var link in element.Elements("Link"))
			{
				string attribute = (string)link.Attribute("Attribute");
				var from = attribute == null ? Port(graph, (string)link.Attribute("From"), true, SageVariableType.Float) : null;
				var to = Port(graph, (string)link.Attribute("To"), false, from != null ? from.VariableType : SageVariableType.Float);
				if (from != null)
				{
					from.Links.Add(new SageNodeLink { Target = to });
				}
				else
				{
					if (!m_oAttributeInputs.ContainsKey(attribute))
					{
						m_oAttributeInputs[attribute] = new List<SageNodePort>();
					}
					m_oAttributeInputs[attribute].Add(to);
				}
			}
			graph.ReadFromConfig(Read<SageGraphConfig>(element), false);
			if (graph is SageStateGraph)
			{
				m_oMachines.Add((SageStateGraph)graph);
			}
		}

		static T Kind<T>(XElement element)
		{
			return (T)Enum.Parse(typeof(T), (string)element.Attribute("Type"));
		}

		static T Read<T>(XElement element) where T : SageConfig, new()
		{
			var config = new T();
			foreach (var attribute in element.Attributes())
			{
				config.values[attribute.Name.LocalName] = attribute.Value;
			}
			return config;
		}

		// "node[.slot[.port]]", the node named by its Guid or its state name: the port at that
		// index, or else the slot's first output, or its first input of the type.
		static SageNodePort Port(SageBaseGraph graph, string address, bool output, SageVariableType type)
		{
			string[] parts = address.Split('.');
			var node = graph.Nodes.First(n => n.Guid == parts[0] || (n is SageBaseStateNode state && state.Name == parts[0]));
			var slot = node.Slots[parts.Length > 1 ? int.Parse(parts[1]) : 0];
			if (parts.Length > 2)
			{
				return (output ? slot.Outputs : slot.Inputs)[int.Parse(parts[2])];
			}
			return output ? slot.Outputs[0] : slot.Inputs.First(port => port.VariableType == type);
		}

		internal SageStateGraph Machine(string name)
		{
			return m_oMachines.FirstOrDefault(machine => machine.Name == name);
		}

		internal void Update(float deltaTime)
		{
			foreach (var machine in m_oTopMachines)
			{
				machine.Update(deltaTime);
			}
		}

		internal void Stop()
		{
			foreach (var machine in m_oTopMachines)
			{
				machine.Stop(0f);
			}
		}

		internal void Queue(SageBaseStateNodeSlot slot, SageStateEvent kind, float deltaTime)
		{
			Events.Add((slot, kind, deltaTime));
		}

		internal float GetFloat(string name)
		{
			float value;
			return m_oFloats.TryGetValue(name, out value) ? value : 0f;
		}

		internal void SetFloat(string name, float value)
		{
			m_oFloats[name] = value;
			List<SageNodePort> inputs;
			if (m_oAttributeInputs.TryGetValue(name, out inputs))
			{
				foreach (var input in inputs)
				{
					input.Value = value;
				}
			}
		}

		// Each running machine with a state that the trigger leads to (its slot's "Triggers", names
		// apart by spaces) cross-fades to that state over the state's in time.
		internal void Trigger(string name)
		{
			foreach (var machine in m_oMachines.Where(m => m.Running))
			{
				foreach (var state in machine.Nodes.OfType<SageBaseStateNode>())
				{
					if (state.StateSlot.Config.Strings.Get("Triggers", string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(name))
					{
						machine.ForceState(state, state.StateSlot.InTime);
					}
				}
			}
		}
	}
}
