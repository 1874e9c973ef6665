/*
 * Shows and removes the missed-daubs overlay for all tutorial cards. Show skips cards whose bingo
 * pattern is won. On the other cards, each missed-daub cell gets alert text and a shining
 * background, and the cell and its flying reward parts are moved into the slot for that card. Each
 * change queues an undo action, which HideAsync runs before moving the overlay to hidden.
 */
namespace BB.Features.FtueRound.Views
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Core.Utils;
    using Models;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class FtueMissedDaubsComponent : IDisposable
    {
        private readonly AbstractNode _rootNode;
        private readonly ControlNode _missedDaubsControl;
        private readonly ControlNode _missedDaubsCardsControl;
        private readonly List<IDisposable> _hideDisposables;
        /// <summary>
        /// Token source exposed to callers. This component owns it and disposes it in Dispose.
        /// </summary>
        public readonly RepeatableCancellationTokenSource DelayedActionsInvokeCts;

        public FtueMissedDaubsComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
            _missedDaubsControl = rootNode.FindByIdAndVerify<ControlNode>("missed_daubs_edge_case");
            _missedDaubsCardsControl = _missedDaubsControl.FindByIdAndVerify<ControlNode>("pre_cards");
            _hideDisposables = new List<IDisposable>();
            DelayedActionsInvokeCts = new RepeatableCancellationTokenSource();
        }

        public void Show(IReadOnlyList<FtueCard> cards)
        {
            for (int cardIdx = 0; cardIdx < cards.Count; cardIdx++)
            {
                FtueCard card = cards[cardIdx];
                if (card.BingoPattern.IsWon)
                {
                    continue;
                }

                var layoutLocation = _missedDaubsCardsControl.FindByIdAndVerify<ContainerNode>($"btn_plc{cardIdx + 1}");
                // The card node is found by its position in cards, not by card.Index, so cards
                // must be in node order: position 0 is card1, using slot btn_plc1.
                AbstractNode cardNode = FtueTutorialNodeUtils.FindCardNodeByIndex(_rootNode, cardIdx);
                foreach (FtueCell cell in card.MissedDaubCells)
                {
                    AbstractNode cellNode = FtueTutorialNodeUtils.FindCellNodeByIndex(cardNode, cell.LinearIndex);

                    var cellTextControl = cellNode.FindByIdAndVerify<IControlComponentHolder>("text_states");
                    cellTextControl.ToState("daubAlert");
                    _hideDisposables.Add(new Disposable(() => { cellTextControl.ToState("default_text"); }));

                    var cellBgControl = cellNode.FindByIdAndVerify<IControlComponentHolder>("yellow_cell_bg");
                    cellBgControl.ToState("shine");
                    _hideDisposables.Add(new Disposable(() => { cellBgControl.ToState("default"); }));

                    foreach (AbstractNode node in FtueTutorialNodeUtils.FindCellPartsByIndex(cardNode, cell.LinearIndex))
                    {
                        _hideDisposables.Add(node.SwapParent(layoutLocation));
                    }
                }
            }

            // The layout state counts every card, won ones included; three cards with one won
            // still give card3.
            _missedDaubsCardsControl.ToState($"card{cards.Count}");
            _missedDaubsControl.ToState("show");
        }

        public Task HideAsync()
        {
            _hideDisposables.ForEach(static (d) => d.Dispose());
            _hideDisposables.Clear();
            // The undo actions have already run when this is returned; the task tracks only the
            // move to the hidden state.
            return _missedDaubsControl.ToStateAsync("hidden");
        }

        public void Dispose()
        {
            DelayedActionsInvokeCts.Dispose();
        }
    }
}
