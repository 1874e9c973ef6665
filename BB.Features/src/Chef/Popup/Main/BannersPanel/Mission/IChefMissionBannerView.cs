/*
 * View contract for a mission banner. It raises events for collecting rewards and for the info
 * button, and switches between claim, progress and cool-off displays using the bingo counts, timer
 * span and tier data the caller supplies.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal interface IChefMissionBannerView : IContentView, IDisposableOwner
    {
        public event Action CollectRewardsClicked;
        public event Action InfoButtonClicked;

        public void ShowClaimState();
        /// <summary>
        /// Both progress calls take the current and total bingo counts. Neither returns a task, so
        /// the animated variant cannot be awaited.
        /// </summary>
        public void ShowProgressState(int currentBingoCount, int totalBingoCount);
        public void AnimateProgressState(int currentBingoCount, int totalBingoCount);
        public void ShowCoolOffState();
        public void SetCoolOffTimer(System.TimeSpan timeSpan);
        public void ShowAlmostCompletedTooltip();
        public void SetupCoolOffBenefit(bool showBadge, int missionNumber, int tierId);
        public Task ShowFlyAnimationAsync(Vector2D flyFromWorldPosition);
    }
}
