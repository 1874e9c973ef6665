/*
 * Puts an icon view into a tile and then moves the tile's reward container out of the tile into
 * the board's shared reward layer. There it is drawn in order of the tile index.
 */
using BB.Assets;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views.Components.Tiles
{
	class IconTileComponent : TileComponent
	{
        public IconTileComponent(ContainerNode boardNode, ContainerNode container, TileType type, int index, IContentView iconView) : base(container, type, index)
		{
			// UniformToFill scales the icon so that it fills the placeholder.
			Container.FindById<ContainerNode>("reward_ph").AddWithScaling(iconView, StretchMode.UniformToFill);
			ExtractRewardFromTile(boardNode);
		}

		private void ExtractRewardFromTile(ContainerNode boardNode)
		{
			var rewardNode = Container.FindById("reward_cont");
			// Tiles without a "reward_cont" node keep their layout unchanged.
			if(rewardNode == null) return;
			// The tile container's own position is copied, because after the move the reward no
			// longer inherits it as a child of the tile.
			rewardNode.TransformModel.Position = Container.TransformModel.Position;
			rewardNode.RemoveFromParent();
			boardNode.FindById<ContainerNode>("rewards_placement").AddChildWithDrawOrder(rewardNode,Index);
		}
	}
}
