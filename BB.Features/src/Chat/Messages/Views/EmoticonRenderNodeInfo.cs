/*
 * Pairs a provider's node with the position and scale that PrepareNode applies to it before
 * drawing an emoticon or badge.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
	internal class EmoticonRenderNodeInfo : RenderNodeInfo<AbstractNode>
	{
		public readonly Vector2D Position;
		public readonly Vector2D Scale;

		public EmoticonRenderNodeInfo(AbstractNode node, Vector2D position, Vector2D scale)
			: base(node, false)
		{
			Position = position;
			Scale = scale;
		}
	}
}
