/*
 * Registers a factory entry for FloatMin nodes; Init runs base setup and then adds one FloatMin
 * slot.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageFloatMinNode : SageBaseNode
	{
		public SageFloatMinNode()
		{
		}
		private static SageFloatMinNode Create(SageNodeConfig nodeConfig)
		{
			SageFloatMinNode node = new SageFloatMinNode();
			return node;
		}
		public static void Register()
		{
			// Pairs FloatMin with Create; NodeType returns the same value, keeping lookup and
			// reported type in step.
			SageFactory.RegisterNodeType(SageNodeType.FloatMin, new SageNodeDefinition(new CreateNodeDelegate(SageFloatMinNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.FloatMin;
			}
		}
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatMin);
		}
	}
}
