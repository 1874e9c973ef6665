/*
 * Builds the snakes-and-ladders board on top of the shared board builder. First it loads a
 * teleport map for the current theme. Then it turns each teleport tile into a regular tile plus a
 * teleport view placed between the source and destination tiles. CreateTeleportTileAsync reads the
 * TeleportMap that SetUpBoardAsync assigns, so it relies on that setup step having run first.
 * Every other tile kind goes to the base builder, and the customisation and finishing hooks are
 * left empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using BB.Logging;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Dice.SnakesAndLadders.Builders
{
    internal class SnakesAndLaddersBoardViewBuilder : BoardViewBuilderBase
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(SnakesAndLaddersBoardViewBuilder), LogCategory.Bingo);

        private readonly ISnakesAndLaddersViewsFactory _snakesAndLaddersViewsFactory;

        public SnakesAndLaddersBoardViewBuilder(ISnakesAndLaddersViewsFactory snakesAndLaddersViewsFactory,
            IDiceMinigameViewsFactory minigameViewsFactory,
            IDiceBoardRewardViewFactory diceBoardRewardViewFactory,
            ISnakesAndLaddersMinigameContext context) : base(context, minigameViewsFactory, diceBoardRewardViewFactory)
        {
            _snakesAndLaddersViewsFactory = snakesAndLaddersViewsFactory;
        }

        /// <summary>
        /// Forward and backward teleport tiles differ only in the TeleportType passed on. Any other
        /// action, including a null one, falls to the default case and the base builder.
        /// </summary>
        protected override Task<IOperationResult<ITileComponent>> CreateTileAsync(IBoardView boardView, TileModel tileModel, IList<ContainerNode> tileNodes, CancellationToken token)
        {
            switch (tileModel.Action)
            {
                case TeleportForwardTileActionModel forwardTileAction: return CreateTeleportTileAsync(boardView, tileNodes, tileModel.Index, forwardTileAction.DestinationTileIndex, TeleportType.Forward, token);
                case TeleportBackwardsTileActionModel backwardTileAction: return CreateTeleportTileAsync(boardView, tileNodes, tileModel.Index, backwardTileAction.DestinationTileIndex, TeleportType.Backwards, token);
                default: return base.CreateTileAsync(boardView, tileModel, tileNodes, token);
            }
        }

        protected override void CustomizeTile(ITileComponent tile, TileModel tileModel)
        {
            // Do nothing
        }

        /// <summary>
        /// Logs an error and returns false if the teleport map cannot be created. The map is stored
        /// on the board view only on success, and later teleport tiles need it.
        /// </summary>
        protected override async Task<bool> SetUpBoardAsync(IBoardView boardView, CancellationToken token)
        {
            IOperationResult<ITeleportMapView> createTeleportMapOperation = await _snakesAndLaddersViewsFactory.CreateTeleportMapViewAsync(Facade.Board.ThemeName, token);
            if (createTeleportMapOperation.IsCompleted)
            {
                ((ISnakesAndLaddersBoardView)boardView).TeleportMap = createTeleportMapOperation.Result;
                return true;
            }

            Log.Error("Couldn't create teleport map view");
            return false;
        }

        protected override void FinishBoardBuilding(IBoardView boardView, bool withAppearAnimation)
        {
            // Do nothing
        }

        /// <summary>
        /// Measures the straight-line distance between the two tiles' teleport placeholders and
        /// asks the map for a scene that fits that length and direction. It then creates that
        /// scene, labels it with both tile indexes, registers it with the board view and places it.
        /// The returned tile is a regular tile on the source node, so a teleport adds a view rather
        /// than a new tile type. If no scene fits, or scene creation is cancelled, the result is
        /// built without a tile and no teleport view is added.
        /// </summary>
        private async Task<IOperationResult<ITileComponent>> CreateTeleportTileAsync(IBoardView boardView, IList<ContainerNode> tileNodes, int sourceTileIndex, int destinationTileIndex, TeleportType teleportType, CancellationToken token)
        {
            ISnakesAndLaddersBoardView snakesAndLaddersBoardView = (ISnakesAndLaddersBoardView)boardView;
            ContainerNode sourceNode = FindTileNodeByIndex(tileNodes, sourceTileIndex);
            AbstractNode sourceTeleportTileNode = FindTeleportTileNode(tileNodes, sourceTileIndex);
            AbstractNode destinationTeleportTileNode = FindTeleportTileNode(tileNodes, destinationTileIndex);
            Vector2D sourcePosition = GetNodePosition(sourceTeleportTileNode);
            Vector2D destinationPosition = GetNodePosition(destinationTeleportTileNode);
            // The distance becomes the length the scene must cover. For example, placeholders at
            // (0,0) and (30,40) give a height of 50.
            float height = Vector2D.Distance(sourcePosition, destinationPosition);
            if (!snakesAndLaddersBoardView.TeleportMap.TryFindSuitableTeleportView(height, teleportType, out string scene))
            {
                Log.Error($"Couldn't find suitable teleport view (height: {height}, source tile: {sourceTileIndex}, destination tile: {destinationTileIndex})");
                return new OperationResult<ITileComponent>();
            }

            // Only cancellation is treated as failure here; any other result goes on to use its
            // view.
            IOperationResult<ITeleportView> createTeleportViewOperation = await _snakesAndLaddersViewsFactory.CreateTeleportViewAsync(Facade.Board.ThemeName, scene, token);
            if (createTeleportViewOperation.IsCancelled)
            {
                Log.Error($"Couldn't create teleport view (scene: {scene})");
                return new OperationResult<ITileComponent>();
            }

            // The map works out the scale from the measured height and the chosen scene, so one
            // scene asset can serve teleports of different lengths.
            float scale = snakesAndLaddersBoardView.TeleportMap.CalculateSceneScale(height, scene);
            ITeleportView teleportView = createTeleportViewOperation.Result;
            teleportView.SourceTileIndex = sourceTileIndex;
            teleportView.DestinationTileIndex = destinationTileIndex;
            snakesAndLaddersBoardView.AddTeleportView(teleportView);
            SetTeleportLocation(teleportView, sourcePosition, destinationPosition, scale);
            return new OperationResult<ITileComponent>(new TileComponent(sourceNode, TileType.Regular, sourceTileIndex));
        }

        /// <summary>
        /// The tile at the given index must contain a node with id teleport_ph. Its position marks
        /// where a teleport attaches to that tile.
        /// </summary>
        private static AbstractNode FindTeleportTileNode(IList<ContainerNode> tileNodes, int tileIndex)
        {
            return FindTileNodeByIndex(tileNodes, tileIndex).FindById<AbstractNode>("teleport_ph");
        }

        /// <summary>
        /// The view is anchored at the destination point and scaled equally on both axes. Its
        /// rotation is Vector2D.Angle of the two positions converted to degrees, plus 90.
        /// </summary>
        private static void SetTeleportLocation(ITeleportView teleportView, Vector2D sourcePosition, Vector2D destinationPosition, float scale)
        {
            float angle = Vector2D.Angle(ref sourcePosition, ref destinationPosition);
            teleportView.Content.TransformModel.Position = destinationPosition;
            teleportView.Content.TransformModel.Scale = new Vector2D(scale, scale);
            teleportView.Content.TransformModel.Angle = MathHelper.ToDegrees(angle) + 90;
        }

        /// <summary>
        /// Adds only the parent's position to the node's own and ignores any parent scale, rotation
        /// or higher ancestors. The result is therefore in the coordinate space of the node's
        /// grandparent.
        /// </summary>
        private static Vector2D GetNodePosition(AbstractNode node) => node.Parent.TransformModel.Position + node.TransformModel.Position;
    }
}
