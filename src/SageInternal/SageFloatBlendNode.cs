/*
 * Registers a factory entry for FloatBlend nodes and, on Init, gives each node one controller slot
 * followed by two entry slots.
 */
using UnityEngine;

namespace SageInternal
{
	public class SageFloatBlendNode : SageBaseNode
	{
		public SageFloatBlendNode()
		{
		}
		private static SageFloatBlendNode Create(SageNodeConfig nodeConfig)
		{
			SageFloatBlendNode node = new SageFloatBlendNode();
			return node;
		}
		public static void Register()
		{
			SageFactory.RegisterNodeType(SageNodeType.FloatBlend, new SageNodeDefinition(new CreateNodeDelegate(SageFloatBlendNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.FloatBlend;
			}
		}
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendController);
			// Two identical calls make two separate FloatBlendEntry slots, so a new node starts
			// with two entries after the controller.
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendEntry);
            SageFactory.CreateNodeSlot(this, SageNodeSlotType.FloatBlendEntry);
		}
	}
}
