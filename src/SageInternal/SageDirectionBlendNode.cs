/*
 * Registers a factory entry for DirectionBlend nodes; Init runs base setup and then adds a single
 * DirectionBlend slot.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageDirectionBlendNode : SageBaseNode
	{
		public SageDirectionBlendNode()
		{
		}
		private static SageDirectionBlendNode Create(SageNodeConfig nodeConfig)
		{
			// nodeConfig is not used; Create only builds the node, and Register hands it to the
			// factory for this type.
			SageDirectionBlendNode node = new SageDirectionBlendNode();
			return node;
		}
		public static void Register()
		{
			SageFactory.RegisterNodeType(SageNodeType.DirectionBlend, new SageNodeDefinition(new CreateNodeDelegate(SageDirectionBlendNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.DirectionBlend;
			}
		}
		public override void Init()
		{
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.DirectionBlend);
		}
	}
}
