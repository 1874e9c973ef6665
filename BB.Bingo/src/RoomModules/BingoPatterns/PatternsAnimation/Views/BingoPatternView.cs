/*
 * Shows a single pattern card. It finds its state holder, dauber placeholder and daub template
 * nodes in the loaded scene, then precomputes a 5 by 5 grid of daub positions. Daubs are drawn
 * through one reference render node that repeats the template at each selected position.
 * SetDaubCells chooses which cells carry daubs. PlayPatternAnimation hides the card for the given
 * time, then shows it and switches the state holder to its anim state.
 */
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views
{
	internal class BingoPatternView : UiControl, IBingoPatternView, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
	{
		/// <summary>
		/// Cards are treated as 5 by 5, so valid cell indexes run from 0 to 24.
		/// </summary>
		private const int DefaultBingoCardSize = 5;
		private readonly IControlComponentHolder _patternStates;
		private readonly ContainerNode _dauberPlaceholders;
		private readonly ContainerNode _patternDaubs;
		private readonly ReferenceRenderNode _renderNode;
		private readonly IReadOnlyList<RenderNodePositionInfo> _daubNodes;

		public BingoPatternView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_patternStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pattern");
			_dauberPlaceholders = rootNode.FindByIdAndVerify<ContainerNode>("daubers_placeholder");
			_patternDaubs = rootNode.FindByIdAndVerify<ContainerNode>("patterns_daub");
			_renderNode = new ReferenceRenderNode(((GameComponent)rootNode).Game);
			_dauberPlaceholders.AddChild(_renderNode);
			// Positions are computed once, from the placeholder's bounds as they are at
			// construction.
			_daubNodes = CreateDaubNodes();
		}

		/// <summary>
		/// Runs without being awaited by callers, and with a default token so nothing can cancel it
		/// once started.
		/// </summary>
		public async void PlayPatternAnimation(int animationDurationMs)
		{
			await ActionUtils.StartActionAsync(CreatePatternAnimation(animationDurationMs), base.Content.GetFramePulse(), default(CancellationToken));
		}

		public void SetDaubCells(int[] cellIndexes)
		{
			// Clearing first makes each call replace the previous daubs instead of adding to them.
			// An index outside 0 to 24 throws from the list indexer.
			_renderNode.Infos.Clear();
			foreach (int index in cellIndexes)
			{
				RenderNodePositionInfo item = _daubNodes[index];
				_renderNode.Infos.Add(item);
			}
		}

		private SequenceInterval CreatePatternAnimation(int animationDurationMs)
		{
			return new SequenceInterval(new AbstractIntervalAction[4]
			{
				new FuncIntervalAction(delegate
				{
					((GameComponent)base.Content).Visible = false;
				}, false),
				new EmptyIntervalAction((float)animationDurationMs),
				new FuncIntervalAction(delegate
				{
					((GameComponent)base.Content).Visible = true;
				}, false),
				new FuncIntervalAction(delegate
				{
					// Runs last, after the card is visible again.
					_patternStates.ToState("anim");
				}, false)
			});
		}

		private IReadOnlyList<RenderNodePositionInfo> CreateDaubNodes()
		{
			List<RenderNodePositionInfo> list = new List<RenderNodePositionInfo>();
			// Example: a placeholder 250 wide gives 50-unit cells.
			float cellSize = _dauberPlaceholders.BoundingRect.Width / 5f;
			string contentTag = ((object)ContentManager.Tag).ToString();
			// The outer loop steps x and the inner loop steps y, so index = column * 5 + row. For
			// example, index 7 is column 1, row 2, at (cellSize, 2 * cellSize).
			for (int i = 0; i < DefaultBingoCardSize; i++)
			{
				for (int j = 0; j < DefaultBingoCardSize; j++)
				{
					Vector2D position = new Vector2D(cellSize * i, cellSize * j);
					RenderNodePositionInfo item = new RenderNodePositionInfo(_patternDaubs, position, contentTag);
					list.Add(item);
				}
			}
			return list;
		}
	}
}
