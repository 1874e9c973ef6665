/*
 * Draws cover sprites over a card's cells. GridCoverRenderNodeBase asks a subclass for each cell's
 * cover node, groups the nodes by ResourceTag, then positions, tints, updates and draws them group
 * by group. DaubCoverRenderNode shows the daub cover on daubed cells and the mod cover on the
 * rest, skipping invisible cells; FeatureCoverRenderNode shows each cell's static mod cover.
 * Update must run before Draw, since Draw reuses the game time and custom models stored there.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.Common.Nodes;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Models;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes
{
	internal class DaubCoverRenderNode : GridCoverRenderNodeBase
	{
		public DaubCoverRenderNode(
			Monosyne.Game game,
			IReadOnlyCollection<ICardCell> cells)
			: base(game, cells)
		{ }

		/// <summary>
		/// Resizes the daub cover to the cell's dauber size on every call, even when the mod cover
		/// is returned. A null result, or a result with a null Node, makes Draw skip the cell.
		/// </summary>
		protected override RenderNodeColorInfo GetCoverNode(ICardCell cell)
		{
			if (!cell.View.Visible)
			{
				return null;
			}

			cell.View.DaubCoverNode?.Node.Scale(
				cell.View.DauberSize,
				StretchMode.WorldSpace,
				StretchDirection.Down);

			return cell.IsDaubed 
				? cell.View.DaubCoverNode 
				: cell.View.ModCoverNode;
		}

		protected override Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo coverNode)
		{
			return coverNode.Position;
		}
	}

	internal class FeatureCoverRenderNode : GridCoverRenderNodeBase
	{
		public FeatureCoverRenderNode(
			Monosyne.Game game,
			IReadOnlyCollection<ICardCell> cells)
			: base(game, cells)
		{ }

		protected override RenderNodeColorInfo GetCoverNode(ICardCell cell)
		{
			return cell.View.StaticModCover;
		}

		protected override Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo coverNode)
		{
			return coverNode.Position;
		}
	}

	public abstract class GridCoverRenderNodeBase : AbstractNode
	{
		private readonly IReadOnlyCollection<ICardCell> _cells;
		private AbstractModel[] _customModels = EmptyModelCollection;
		private GameTime _gameTime;

		protected GridCoverRenderNodeBase(
			Monosyne.Game game,
			IReadOnlyCollection<ICardCell> cells)
			: base(game)
		{
			_cells = cells;
		}

		public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
		{
			_gameTime = time;
			_customModels = customModels;
			base.Update(time, transformModel, customModels);
		}

		protected abstract RenderNodeColorInfo GetCoverNode(ICardCell cell);
		protected abstract Vector2D GetPosition(ICardCell cell, RenderNodeColorInfo coverNode);

		public override void Draw(RenderContext renderContext)
		{
			// Grouping by ResourceTag makes nodes that share a tag draw one after another. Cells
			// whose cover is null or lacks a Node are left out.
			var materials = new Dictionary<string, List<CellNodeInfo>>(1);

			foreach (var cell in _cells)
			{
				var node = GetCoverNode(cell);

				if (node?.Node == null)
				{
					continue;
				}

				if (!materials.TryGetValue(node.ResourceTag, out var infos))
				{
					infos = new List<CellNodeInfo>(1);
					materials.Add(node.ResourceTag, infos);
				}

				infos.Add(new CellNodeInfo(cell, node));
			}

			foreach (var materialInfos in materials.Values)
			{
				foreach (var info in materialInfos)
				{
					var node = info.NodeInfo.Node;

					// Position comes from the subclass and color from the RenderNodeColorInfo.
					// Both are applied just before the node is updated under this node's transform
					// and drawn.
					node.TransformModel.Position = GetPosition(info.Cell, info.NodeInfo);

					node.TransformModel.Color = info.NodeInfo.Color;

					node.Update(_gameTime, TransformModel, _customModels);
					node.Draw(renderContext);
				}
			}
		}

		private sealed class CellNodeInfo
		{
			public readonly ICardCell Cell;
			public readonly RenderNodeColorInfo NodeInfo;

			public CellNodeInfo(ICardCell cell, RenderNodeColorInfo nodeInfo)
			{
				Cell = cell;
				NodeInfo = nodeInfo;
			}
		}
	}
}
