/*
 * Declares the pre-round tier content view, with path and final progress bars and a scrollable
 * map. It takes plain content views plus float positions for the final milestone and the
 * character, where the mini-game tier content takes typed views.
 */
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundTierContentView : IContentView, IDisposableOwner
    {
        ICatchAndFirePreRoundTierContentPathProgressBarComponent PathProgressBarComponent { get; }
        ICatchAndFirePreRoundTierContentFinalProgressBarComponent FinalProgressBarComponent { get; }
        ICatchAndFireScrollableMapComponent ScrollableMapComponent { get; }

        void ActivatePathProgressBar();
        void ActivateFinalProgressBar();
        void SetFinalMilestoneView(IContentView view, float position);
        void SetCharacterView(IContentView view, float position);
        /// <summary>
        /// Synchronous here, while the mini-game tier content awaits ShowProgressBarAsync.
        /// </summary>
        void ShowProgressBar();
    }
}
