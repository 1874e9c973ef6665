/*
 * Shows and removes the missed-bingo highlight for one card. Show sets the overlay for the card
 * count, then moves several parts into the btn_plc slot for that card and lights them up: the
 * bingo button, the central cell when it is in the pattern, and each cell of the first daubed
 * pattern with its flying reward parts. Every move and highlight adds an undo action to
 * _hideDisposables, and Hide runs these before hiding the overlay.
 */
namespace BB.Features.FtueRound.Views
{
    using System;
    using System.Collections.Generic;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Core.Utils;
    using Models;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class FtueMissedBingoComponent
    {
        private readonly AbstractNode _rootNode;
        private readonly ControlNode _missedBingoControl;
        private readonly ControlNode _missedBingoCardsControl;
        /// <summary>
        /// Undo actions collected by Show. Calling Show twice before Hide keeps both sets.
        /// </summary>
        private readonly List<IDisposable> _hideDisposables;

        public FtueMissedBingoComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
            _missedBingoControl = rootNode.FindByIdAndVerify<ControlNode>("missed_bingo_edge_case");
            _missedBingoCardsControl = _missedBingoControl.FindByIdAndVerify<ControlNode>("pre_cards");
            _hideDisposables = new List<IDisposable>();
        }

        public void Show(FtueCard card, bool isBingoPointerShown, int cardsCount)
        {
            _missedBingoCardsControl.ToState($"card{cardsCount}");
            _missedBingoControl.ToState("show");

            int cardIndex = card.Index;

            // Card indices are zero-based while slot ids start at 1: card 0 uses btn_plc1 and card
            // 1 uses btn_plc2.
            var layoutLocation = _missedBingoControl.FindByIdAndVerify<ContainerNode>($"btn_plc{cardIndex + 1}");
            AbstractNode cardNode = FtueTutorialNodeUtils.FindCardNodeByIndex(_rootNode, cardIndex);

            var bingoBtn = cardNode.FindByIdAndVerify<ControlNode>("btn_bingo");
            _hideDisposables.Add(bingoBtn.SwapParent(layoutLocation));

            var bingoBtnSunEffectControl = bingoBtn.FindByIdAndVerify<IControlComponentHolder>("sunBtn");
            bingoBtnSunEffectControl.ToState("light");
            _hideDisposables.Add(new Disposable(() => { bingoBtnSunEffectControl.ToState("dark"); }));
            
            // The pointing hand is started only when the bingo pointer is not already shown, and
            // no undo action is added for it.
            if (!isBingoPointerShown)
            {
                bingoBtn.FindByIdAndVerify<IControlComponentHolder>("blueArm").ToState("startHand");
            }

            FtueBingoPattern bingoPattern = card.BingoPattern;
            if (bingoPattern.IsCentralCellInDaubedPattern)
            {
                // The central cell is looked up by the id central_cell rather than by index, so it
                // is moved and highlighted apart from the pattern cells.
                var centralCell = cardNode.FindByIdAndVerify<AbstractNode>("central_cell");
                _hideDisposables.Add(centralCell.SwapParent(layoutLocation));

                var centralCellBgControl = centralCell.FindByIdAndVerify<IControlComponentHolder>("yellow_cell_bg");
                centralCellBgControl.ToState("shine");
                _hideDisposables.Add(new Disposable(() => { centralCellBgControl.ToState("default"); }));
            }

            foreach (FtueCell daubedCell in bingoPattern.FirstDaubedPattern)
            {
                AbstractNode cellNode = FtueTutorialNodeUtils.FindCellNodeByIndex(cardNode, daubedCell.LinearIndex);

                var cellBgControl = cellNode.FindByIdAndVerify<IControlComponentHolder>("yellow_cell_bg");
                cellBgControl.ToState("shine");
                _hideDisposables.Add(new Disposable(() => { cellBgControl.ToState("default"); }));

                foreach (AbstractNode node in FtueTutorialNodeUtils.FindCellPartsByIndex(cardNode, daubedCell.LinearIndex))
                {
                    _hideDisposables.Add(node.SwapParent(layoutLocation));
                }
            }
        }

        public void Hide()
        {
            // Undo actions run in the order they were added, the bingo button first. The list is
            // then cleared, so a second Hide only sets the hidden state again.
            _hideDisposables.ForEach((d) => d.Dispose());
            _hideDisposables.Clear();
            _missedBingoControl.ToState("hidden");
        }
    }
}
