/*
 * Builds a dice board view in stages and returns it only if every stage succeeds. The factory
 * creates the view for the board's theme and a subclass sets it up. The tile nodes found in the
 * view's content are then checked against the board's tile models, and one tile component per
 * model is created and added, all in parallel. Any failure or cancellation disposes the partly
 * built view and returns an empty result. Subclasses supply setup, per-tile customisation and the
 * final step, and may override how a single tile is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Logging;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using XLog;
using BB.Assets;

namespace BB.Features.Dice.Common.Builders
{
	internal abstract class BoardViewBuilderBase : IBoardViewBuilder
	{
		#region Private fields

		private readonly IDiceMinigameViewsFactory _minigameViewsFactory;
		private readonly IDiceBoardRewardViewFactory _diceBoardRewardViewFactory;

		#endregion

		#region Log

		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(BoardViewBuilderBase), LogCategory.Bingo);

		#endregion

		#region Constructor

		protected BoardViewBuilderBase(IDiceMinigameDataFacade facade,
		                               IDiceMinigameViewsFactory minigameViewsFactory,
		                               IDiceBoardRewardViewFactory diceBoardRewardViewFactory)
		{
			Facade = facade;
			_minigameViewsFactory = minigameViewsFactory;
			_diceBoardRewardViewFactory = diceBoardRewardViewFactory;
		}

		#endregion

		#region Protected properties

		protected IDiceMinigameDataFacade Facade { get; }

		#endregion

		#region Protected methods

		/// <summary>
		/// Called once at the end of BuildAsync, after all tiles have been added.
		/// </summary>
		protected abstract void FinishBoardBuilding(IBoardView boardView, bool withAppearAnimation);

		/// <summary>
		/// Called only for tiles whose creation completed.
		/// </summary>
		protected abstract void CustomizeTile(ITileComponent tile, TileModel tileModel);

		/// <summary>
		/// Returning false aborts the build, and the board view is then disposed.
		/// </summary>
		protected abstract Task<bool> SetUpBoardAsync(IBoardView boardView, CancellationToken token);

		#endregion

		#region Interface implementation

		public async Task<IOperationResult<IBoardView>> BuildAsync(bool withAppearAnimation,
		                                                           CancellationToken token)
		{
			IOperationResult<IBoardView> createBoardViewsOperation;

			using (StopwatchHelper.Profile("Create dice board view"))
			{
				// A cancelled factory result ends the build before there is any view to dispose.
				createBoardViewsOperation = await _minigameViewsFactory.CreateBoardViewAsync(Facade.Board.ThemeName, token);

				if (createBoardViewsOperation.IsCancelled)
				{
					Log.Error("Failed to create dice board view");
					return new OperationResult<IBoardView>();
				}
			}

			IBoardView boardView = createBoardViewsOperation.Result;

			using (StopwatchHelper.Profile("Setup dice board view"))
			{
				// Cancellation is checked again after setup, since setup can return true after the
				// token was cancelled.
				if (!await SetUpBoardAsync(boardView, token) || token.IsCancellationRequested)
				{
					boardView.Dispose();
					return new OperationResult<IBoardView>();
				}
			}

			// Node ids match tile_ followed by a number and an optional underscore suffix, such as
			// tile_3 or tile_12_corner. They are sorted by that number as an integer, so tile_2
			// comes before tile_10, and FindTileNodeByIndex relies on this order.
			var tileNodes = boardView.Content.FindByIdPatternEx<ContainerNode>("tile_(?<id>\\d+)(_\\w+)?$").OrderBy(t => int.Parse(t.Item2.Groups["id"].Value)).Select(t => t.Item1).ToList();

			// Only the counts are compared; a board whose node count differs from its tile model
			// count is rejected.
			if (tileNodes.Count != Facade.Board.Tiles.Count)
			{
				boardView.Dispose();
				Log.Error($"Number of tile model items doesn't match number of tile nodes in {Facade.Board.ThemeName} theme");
				return new OperationResult<IBoardView>();
			}


			// The linked source is cancelled by the outer token or by the first tile whose
			// creation is cancelled. Each tile task checks it before and after creating its
			// component, but the creation calls themselves receive the outer token.
			using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
			{
				await Task.WhenAll(Facade.Board.Tiles.Select(tile =>
				{
					return CreateTileComponentAsync(() => CreateTileAsync(boardView, tile, tileNodes, token), boardView, linkedTokenSource);
				}));

				// True after an outer cancellation or after any tile's creation was cancelled.
				if (linkedTokenSource.IsCancellationRequested)
				{
					boardView.Dispose();
					return new OperationResult<IBoardView>();
				}
			}

			FinishBoardBuilding(boardView, withAppearAnimation);

			// The factory result is returned because its Result is the same board view that was
			// set up and filled.
			return createBoardViewsOperation;
		}

		#endregion

		#region Virtual methods

		protected virtual async Task<IOperationResult<ITileComponent>> CreateTileAsync(IBoardView boardView,
		                                                                               TileModel tileModel,
		                                                                               IList<ContainerNode> tileNodes,
		                                                                               CancellationToken token)
		{
			var tileNode = FindTileNodeByIndex(tileNodes, tileModel.Index);
			IOperationResult<ITileComponent> tileResult;

			switch (tileModel.Action)
			{
				case CollectRewardsTileActionModel collectRewardsTileActionModel:
				{
					// Surprise-box reward tiles get the theme's surprise box icon; other reward
					// tiles show an icon for their first reward only.
					tileResult = collectRewardsTileActionModel.ViewType == RewardActionViewType.SurpriseBox
					             ? await CreateIconTileAsync(boardView,
					                                         tileNode,
					                                         tileModel,
					                                         () => _minigameViewsFactory.CreateSurpriseBoxIconAsync(Facade.ThemeName, token),
					                                         $"Failed to create surprise box icon with index {tileModel.Index}")
					             : await CreateIconTileAsync(boardView,
					                                         tileNode,
					                                         tileModel,
					                                         () => _diceBoardRewardViewFactory.CreateAsync(collectRewardsTileActionModel.Rewards.First(), token),
					                                         $"Failed to create reward icon with index {tileModel.Index}");
					break;
				}
				case MoveForwardTileActionModel moveForwardActionModel:
					// Arrow tiles need no loading, so they complete without awaiting; Steps is
					// shown in its text form.
					tileResult = new OperationResult<ITileComponent>(new ArrowTileComponent(tileNode,
					                                                                        tileModel.Type,
					                                                                        tileModel.Index,
					                                                                        ArrowType.MoveForward,
					                                                                        moveForwardActionModel.Steps.ToString()));
					break;
				case MoveBackwardsTileActionModel moveBackwardsTileActionModel:
					tileResult = new OperationResult<ITileComponent>(new ArrowTileComponent(tileNode,
					                                                                        tileModel.Type,
					                                                                        tileModel.Index,
					                                                                        ArrowType.MoveBackward,
					                                                                        moveBackwardsTileActionModel.Steps.ToString()));
					break;
				default:
				{
					// A tile with no action becomes a plain tile; a non-null action that matches
					// no case ends at the error below unless it is an extra dice roll.
					if (tileModel.Action == null)
					{
						tileResult = new OperationResult<ITileComponent>(new TileComponent(tileNode, tileModel.Type, tileModel.Index));
						break;
					}
					else if (tileModel.Action.Type == TileActionType.ExtraDiceRoll)
					{
						tileResult = await CreateIconTileAsync(boardView,
						                                       tileNode,
						                                       tileModel,
						                                       () => _minigameViewsFactory.CreateExtraDiceRollIconViewAsync(Facade.ThemeName, token),
						                                       $"Failed to create extra dice roll icon with index {tileModel.Index}");
						break;
					}
				}

					Log.Error($"Action tile {tileModel.Action.Type} is not supported");
					// Returns the same empty result as the other failure paths in this class.
					return new OperationResult<ITileComponent>();
			}

			// Customisation runs only on completed results, so subclasses are never handed a
			// failed tile.
			if (tileResult.IsCompleted)
			{
				CustomizeTile(tileResult.Result, tileModel);
			}

			return tileResult;
		}

		#endregion

		#region Protected static methods

		protected static ContainerNode FindTileNodeByIndex(IList<ContainerNode> tileNodes, int tileIndex)
		{
			// Matches by prefix, so for index 1 both tile_1 and tile_10 match; First picks tile_1
			// only because the list is sorted by numeric id.
			return tileNodes.First(n => n.Id.StartsWith($"tile_{tileIndex}"));
		}

		protected static async Task<IOperationResult<ITileComponent>> CreateIconTileAsync(IBoardView boardView,
		                                                                                  ContainerNode tileNode,
		                                                                                  TileModel tileModel,
		                                                                                  Func<Task<IOperationResult<IContentView>>> iconViewFunc,
		                                                                                  string errorMessage)
		{
			// The icon factory is passed as a delegate and called only here; a cancelled result is
			// logged with the caller's message.
			var iconViewResult = await iconViewFunc();

			if (iconViewResult.IsCancelled)
			{
				Log.Error(errorMessage);
				return new OperationResult<ITileComponent>();
			}

			// The icon tile is given the board content as well as its own tile node.
			return new OperationResult<ITileComponent>(new IconTileComponent(boardView.Content, tileNode, tileModel.Type, tileModel.Index, iconViewResult.Result));
		}

		#endregion

		#region Private static methods

		private static async Task CreateTileComponentAsync(Func<Task<IOperationResult<ITileComponent>>> createTileFunc,
		                                                   IBoardView boardView,
		                                                   CancellationTokenSource tileParallelCreatingTokenSource)
		{
			// Skips creation entirely once another tile has failed or the build was cancelled.
			if (tileParallelCreatingTokenSource.IsCancellationRequested)
			{
				return;
			}

			var createTileResult = await createTileFunc();

			// Checked again after the await, so a tile that finishes after another tile's failure
			// is not added.
			if (tileParallelCreatingTokenSource.IsCancellationRequested)
			{
				return;
			}

			if (createTileResult.IsCancelled)
			{
				// Cancelling the shared source makes the remaining tiles skip their work and makes
				// BuildAsync dispose the board.
				tileParallelCreatingTokenSource.Cancel();
				return;
			}

			boardView.AddTile(createTileResult.Result);
		}

		#endregion
	}
}
