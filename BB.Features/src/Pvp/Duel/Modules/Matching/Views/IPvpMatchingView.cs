/*
 * Matching screen contract. It holds both player profiles and a multiplier view, runs the opponent
 * search and a countdown to the round start time, and can show an opponent-not-found state.
 * Several steps take isRealDuelFlow, so one view serves both flows. CloseButtonClicked reports
 * presses of the close button, which HideCloseButton hides.
 */
namespace BB.Features.Pvp.Duel.Modules.Matching.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Features.Pvp.Core.Views;

    internal interface IPvpMatchingView : IContentView
    {
        event Action CloseButtonClicked;
        
        IPvpMultiplierView Multiplier { get; }

        IPvpUserProfileComponent UserProfile { get; }

        IPvpUserProfileComponent OpponentProfile { get; }

        void SetMultiplierView(IPvpMultiplierView multiplierView);

        Task StartFindingOpponentAsync(bool isRealDuelFlow);

        Task FindOpponentAsync(bool isRealDuelFlow, CancellationToken token);

        void ShowMultiplier();

        Task HideMultiplierAsync();

        /// <summary>
        /// roundStartTime is an absolute DateTime, so the length of the countdown depends on the
        /// clock the caller used to produce it.
        /// </summary>
        Task ShowCountdownAsync(bool isRealDuelFlow, DateTime roundStartTime, CancellationToken token);

        Task ShowOpponentNotFoundAsync(CancellationToken token);

        void SetupFindOpponentCountdown(PvpFindOpponentCountdownConfig config);

        void HideCloseButton();
    }
}
