/*
 * Registers a factory entry for AnimListState nodes and, on Init, gives each node its slots.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageAnimListStateNode : SageBlendGraphStateNode
	{
		public SageAnimListStateNode()
		{
		}
		private static SageAnimListStateNode Create(SageNodeConfig nodeConfig)
		{
			SageAnimListStateNode node = new SageAnimListStateNode();
			return node;
		}
		public static void Register()
		{
			SageFactory.RegisterNodeType(SageNodeType.AnimListState, new SageNodeDefinition(new CreateNodeDelegate(SageAnimListStateNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.AnimListState;
			}
		}
		public override void Init()
		{
			// Init does not call base.Init, so the BlendGraphState slot from the base class is not
			// made here; only these two slots are added, AnimListState first.
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimListState);
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimListStateCollection);
		}
	}
}
