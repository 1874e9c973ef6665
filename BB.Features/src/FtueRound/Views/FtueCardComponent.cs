/*
 * Binds a tutorial bingo card scene to its cell models. The constructor looks up the bingo button,
 * pointer, shadow-card and collection-item state nodes by id. It also collects per-cell nodes
 * found by numbered name formats starting at CellNodesBaseIndex, wrapping cell, coin and
 * experience nodes in components made by the supplied factories. Later calls address a cell by
 * position: the loop index in ConfigureCells and ShowChestsAndCoins, the cell's LinearIndex
 * elsewhere. All per-cell lists must therefore follow the order of the cell models. Visual changes
 * are made by switching nodes to named states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.Components;
using ControlNode = Monosyne.Scene.V3.ControlNode;

namespace BB.Features.FtueRound.Views
{
    internal class FtueCardComponent : IDisposable
    {
        public const string CellNodesFormat = "btn{0}";
        public const string CellCoinsNodesFormat = "flying_coins_{0}";
        public const string CellChestNodesFormat = "flying_chest_{0}";
        public const string CellXpNodesFormat = "flying_exp_{0}";

        public const string BingoButtonNodeId = "btn_bingo";
        public const string BingoPointerNodeId = "blueArm";

        /// <summary>
        /// Index at which the numbered per-cell node lookups start.
        /// </summary>
        public const int CellNodesBaseIndex = 1;

        private const string CellDaubsNodesFormat = "flying_daubs_{0}";
        private const string CellStarNodesFormat = "flying_star_{0}";

        private const string PlayState = "play";

        private readonly IControlComponentHolder _bingoButtonStates;
        private readonly IControlComponentHolder _shadowCardCollectionStates;
        private readonly IControlComponentHolder _shadowCardStates;
        private readonly IControlComponentHolder _bingoPointerStates;
        private readonly IControlComponentHolder _bingoStates;
        private readonly IControlComponentHolder _collectionItemAchievedStates;
        private readonly IControlComponentHolder _collectionItemAchievedIconStates;

        private readonly ControlNode _rootNode;
        private readonly IReadOnlyList<FtueCellComponent> _cellComponents;
        private readonly IReadOnlyList<FtueCellCoinComponent> _cellCoinComponents;
        private readonly IReadOnlyList<FtueCellXpComponent> _cellXpComponents;
        private readonly IReadOnlyList<IControlComponentHolder> _cellChestNodes;
        private readonly IReadOnlyList<IControlComponentHolder> _cellFlyingDaubsNodes;
        private readonly IReadOnlyList<IControlComponentHolder> _cellInstantWinNodes;

        /// <summary>
        /// Cancelled by Reset and released by Dispose.
        /// </summary>
        public readonly RepeatableCancellationTokenSource DelayedActionsInvokeCts;

        public FtueCardComponent(ControlNode rootNode, Func<ControlNode, FtueCellComponent> cellComponentFactory, Func<ControlNode, FtueCellCoinComponent> cellCoinComponentFactory, Func<ControlNode, FtueCellXpComponent> cellXpComponentFactory)
        {
            _rootNode = rootNode;
            _bingoButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(BingoButtonNodeId);

            _shadowCardCollectionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shadow_icon_states");
            _shadowCardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shadow_states");
            _bingoPointerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(BingoPointerNodeId);
            _bingoStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo");

            _collectionItemAchievedStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_item_achieved");
            _collectionItemAchievedIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_item_achieved_icon");

            // The cell list drives the loops below, and the coin and experience lists are read
            // with the same index, so they need at least as many entries as there are cell
            // buttons.
            var cellContainers = rootNode.FindByIndexFormat<ControlNode>(CellNodesFormat, CellNodesBaseIndex);
            // One component is created per found node, in the order the lookup returns them.
            _cellComponents = new List<FtueCellComponent>(cellContainers.Select(cellComponentFactory));

            var cellCoins = rootNode.FindByIndexFormat<ControlNode>(CellCoinsNodesFormat, CellNodesBaseIndex).ToList();
            _cellCoinComponents = new List<FtueCellCoinComponent>(cellCoins.Select(cellCoinComponentFactory));

            var cellXps = rootNode.FindByIndexFormat<ControlNode>(CellXpNodesFormat, CellNodesBaseIndex).ToList();
            _cellXpComponents = new List<FtueCellXpComponent>(cellXps.Select(cellXpComponentFactory));

            _cellChestNodes = rootNode.FindByIndexFormat<IControlComponentHolder>(CellChestNodesFormat, CellNodesBaseIndex).ToList();
            _cellFlyingDaubsNodes = rootNode.FindByIndexFormat<IControlComponentHolder>(CellDaubsNodesFormat, CellNodesBaseIndex).ToList();
            _cellInstantWinNodes = rootNode.FindByIndexFormat<IControlComponentHolder>(CellStarNodesFormat, CellNodesBaseIndex).ToList();
            DelayedActionsInvokeCts = new RepeatableCancellationTokenSource();
        }

        public bool IsBingoButtonEnabled { get; private set; }

        /// <summary>
        /// cells needs at least as many entries as card cells, and every cell gets the same coin
        /// and experience prize. Example: with five cell buttons, cells[0] to cells[4] configure
        /// them and any further models are ignored.
        /// </summary>
        public void ConfigureCells(IReadOnlyList<Models.FtueCell> cells, int cellCoinsPrize, int cellXpPrize)
        {
            for (var i = 0; i < _cellComponents.Count; i++)
            {
                _cellComponents[i].Configure(cells[i]);
                _cellCoinComponents[i].Configure(cellCoinsPrize);
                _cellXpComponents[i].SetXpPrize(cellXpPrize);
            }
        }

        public void ConfigureShadowCard(int collectionItemId)
        {
            // The id selects a state by its decimal text: id 3 selects state "3". Both the shadow
            // icon and the achieved icon need a state for each id in use.
            _shadowCardCollectionStates.ToState(collectionItemId.ToString());
            _collectionItemAchievedIconStates.ToState(collectionItemId.ToString());

        }

        public void ShowChestsAndCoins(IReadOnlyList<Models.FtueCell> cells)
        {
            for (var i = 0; i < _cellComponents.Count; i++)
            {
                RunCellState(cells[i].Modifier, i);
            }
        }

        public void AddEventHandler(Action<ParamEvent<string>> handler)
        {
            _rootNode.AddEventHandler(handler);
        }

        /// <summary>
        /// Each cell component's events are wrapped with the model captured for that iteration, so
        /// the handler learns which cell sent the event. The loop runs over the models, so there
        /// must be no more models than cell components.
        /// </summary>
        public void AddCellsEventHandlers(IReadOnlyList<Models.FtueCell> cells, Action<Models.FtueCellEvent> handler)
        {
            for (var i = 0; i < cells.Count; i++)
            {
                Models.FtueCell cellModel = cells[i];
                _cellComponents[i].AddEventHandler(e => handler(new Models.FtueCellEvent(e.Param, cellModel)));
            }
        }

        /// <summary>
        /// Uses LinearIndex rather than list position, so a cell's LinearIndex must match its
        /// button's place in the found cell list.
        /// </summary>
        public void MarkCellReadyForDaub(Models.FtueCell cell)
        {
            _cellComponents[cell.LinearIndex].MarkReadyForDaub(cell.Modifier);
        }

        /// <summary>
        /// Only this method writes IsBingoButtonEnabled, so once set it stays true for the
        /// component's lifetime.
        /// </summary>
        public void EnableBingoButton()
        {
            IsBingoButtonEnabled = true;
            _bingoButtonStates.ToState("up_ready");
        }

        /// <summary>
        /// The new prize replaces the configured one on every experience component, and each is
        /// marked as double.
        /// </summary>
        public void ApplyDoubleXp(int cellXpPrize)
        {
            foreach (FtueCellXpComponent cellXpComponent in _cellXpComponents)
            {
                cellXpComponent.SetXpPrize(cellXpPrize);
                cellXpComponent.MarkDoubleXp();
            }
        }

        /// <summary>
        /// Replays the modifier display for the cell and re-marks it for daubing only when the
        /// model is already ReadyForDaub.
        /// </summary>
        public void ApplyPowerup(Models.FtueCell cell)
        {
            RunCellState(cell.Modifier, cell.LinearIndex);
            if (cell.State == Models.FtueCellState.ReadyForDaub)
            {
                _cellComponents[cell.LinearIndex].MarkReadyForDaub(cell.Modifier);
            }
        }

        public void ApplyCollectionItem()
        {
            _rootNode.ToState("shadow_card");
            _shadowCardStates.ToState(PlayState);
        }

        public void ShowBingoPointer()
        {
            _bingoPointerStates.ToState("startHand");
        }

        public void HideBingoPointer()
        {
            _bingoPointerStates.ToState("hidden");
        }

        public void PlayBingo()
        {
            _bingoStates.ToState(PlayState);
        }

        public void ShowCollectionItemAchieved()
        {
            _collectionItemAchievedStates.ToState("show");
        }

        public void ShowDaubAlert(Models.FtueCell cell)
        {
            _cellComponents[cell.LinearIndex].ShowDaubAlert();
        }

        public void HideDaubAlert(Models.FtueCell cell)
        {
            _cellComponents[cell.LinearIndex].HideDaubAlert();
        }

        /// <summary>
        /// Only Chest, Coins, InstantWin and FlyingDaub show something; any other value leaves the
        /// cell untouched. Chest, InstantWin and FlyingDaub play a state node, while Coins shows
        /// its coin component.
        /// </summary>
        private void RunCellState(Models.FtueCellModifiers modifiers, int index)
        {
            switch (modifiers)
            {
                case Models.FtueCellModifiers.Chest:
                    _cellChestNodes[index].ToState(PlayState);
                    break;

                case Models.FtueCellModifiers.Coins:
                    _cellCoinComponents[index].Show();
                    break;

                case Models.FtueCellModifiers.InstantWin:
                    _cellInstantWinNodes[index].ToState(PlayState);
                    break;

                case Models.FtueCellModifiers.FlyingDaub:
                    _cellFlyingDaubsNodes[index].ToState(PlayState);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Cancels pending delayed actions and hides the bingo pointer; other card states are left
        /// as they are.
        /// </summary>
        public void Reset()
        {
            DelayedActionsInvokeCts.Cancel();
            HideBingoPointer();
        }

        public void Dispose()
        {
            DelayedActionsInvokeCts.Dispose();
        }

        /// <summary>
        /// Returns the cell component's own disposable unchanged.
        /// </summary>
        public IDisposable SwapCellParent(Models.FtueCell cell, Monosyne.Scene.V3.ContainerNode newParent)
        {
            return _cellComponents[cell.LinearIndex].SwapParent(newParent);
        }

        public Vector2D GetCellWorldCenteredPosition(Models.FtueCell cell)
        {
            return _cellComponents[cell.LinearIndex].GetWorldCenteredPosition();
        }
    }
}
