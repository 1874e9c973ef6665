/*
 * Describes the Snakes and Ladders minigame view. It is a content view that yields a Unit result
 * and can be cancelled through ICancallable. It exposes placeholders for the meeple and the next
 * board, plus a dashboard, and offers board scrolling and transition steps.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
    internal interface ISnakesAndLaddersMinigameView : IMinigameView, IContentViewWithResult<Unit>, ICancallable
    {
        /// <summary>
        /// Unlike the other members, this one has a setter, so the view holds a transition view
        /// that is assigned from outside.
        /// </summary>
        ISnakesAndLaddersMeepleTransitionView MeepleTransition { get; set; }
        ContainerNode NextBoardPlaceholder { get; }
        ISnakesAndLaddersDashboardComponent Dashboard { get; }
        ContainerNode MeeplePlaceholder { get; }

        /// <summary>
        /// The immediately flag selects whether the scroll to tileIndex is applied at once.
        /// </summary>
        void ScrollToTile(int tileIndex, bool immediately);
        void SetUpBoardScroll(SnakesAndLaddersUiConfig config);
        /// <summary>
        /// The transition is split into a synchronous state setup and two awaitable phases, start
        /// and finish. Each phase takes its own token, so it can be abandoned.
        /// </summary>
        void SetInitialTransitionState();
        Task StartTransitionActionAsync(CancellationToken token);
        Task FinishTransitionAsync(CancellationToken token);
    }
}
