/*
 * Registers a factory entry for AnimationClip nodes, whose Init adds one AnimationClip slot after
 * the base node's own setup.
 */
using UnityEngine;
using SageInternal;

namespace SageInternal
{
	public class SageAnimationClipNode : SageBaseNode
	{
		public SageAnimationClipNode()
		{
		}
		private static SageAnimationClipNode Create(SageNodeConfig nodeConfig)
		{
			SageAnimationClipNode node = new SageAnimationClipNode();
			return node;
		}
		public static void Register()
		{
			SageFactory.RegisterNodeType(SageNodeType.AnimationClip, new SageNodeDefinition(new CreateNodeDelegate(SageAnimationClipNode.Create)));
		}
		public override SageNodeType NodeType
		{
			get
			{
				return SageNodeType.AnimationClip;
			}
		}
		public override void Init()
		{
			// Base setup runs first, so it is done before the clip slot is created.
			base.Init();
			SageFactory.CreateNodeSlot(this, SageNodeSlotType.AnimationClip);
		}
	}
}
