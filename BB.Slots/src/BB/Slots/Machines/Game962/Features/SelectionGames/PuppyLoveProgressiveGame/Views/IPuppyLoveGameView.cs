/*
 * Extends the selection game view with a collect-click event that carries a bool, a round
 * container node, and methods to show a round or the finish popup.
 */
using BB.Slots.Features.SelectionGames.Views;
using Monosyne.Scene.V3;
using System;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views
{
    internal interface IPuppyLoveGameView : ISelectionGameView
    {
        event Action<bool> CollectButtonClicked;

        ControlNode RoundContainer { get; }

        void ShowRound(bool isRestore);
        /// <summary>
        /// The popup takes the multiplier, label index, prize pool and total win as plain ints,
        /// plus a share-availability flag.
        /// </summary>
        void ShowFinishPopup(int multiplier, int labelIndex, int prizePool, int totalWin, bool isShareAvailable);
    }
}
