/*
 * Registers a factory entry for BlendGraphState nodes; Init adds one BlendGraphState slot, and the
 * class is also the base of AnimListState nodes.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageBlendGraphStateNode : SageBaseStateNode
	{
		public SageBlendGraphStateNode()
		{
		}
		private static SageBlendGraphStateNode Create(SageNodeConfig nodeConfig)
		{
			SageBlendGraphStateNode node = new SageBlendGraphStateNode();
			return node;
		}
		public static void Register()
		{
			SageFactory.RegisterNodeType(SageNodeType.BlendGraphState, new SageNodeDefinition(new CreateNodeDelegate(SageBlendGraphStateNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.BlendGraphState;
			}
		}
		public override void Init()
		{
			// Runs the base state node setup before adding this node's own slot.
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.BlendGraphState);
		}
    }
}
