/*
 * Registers a factory entry for ConditionState nodes, a state node kind whose Init adds one
 * ConditionState slot after base setup.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageConditionStateNode : SageBaseStateNode
	{
		public SageConditionStateNode()
		{
		}
		private static SageConditionStateNode Create(SageNodeConfig nodeConfig)
		{
			SageConditionStateNode node = new SageConditionStateNode();
			return node;
		}
		public static void Register()
		{
			// This enum value must match NodeType below so a created node reports the type it was
			// built for.
			SageFactory.RegisterNodeType(SageNodeType.ConditionState, new SageNodeDefinition(new CreateNodeDelegate(SageConditionStateNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.ConditionState;
			}
		}
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.ConditionState);
		}
	}
}
