/*
 * Tutorial round screen, passed as the view to round event handlers. It starts and ends the round
 * with its cards, pauses balls, marks and flashes cells, and shows tips, pointers, powerups and
 * bingo prompts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.FtueRound.Views {
    public interface IFtueRoundView : IFtueTutorialView, IDisposableOwner {
        /// <summary>
        /// These four flags let callers ask what the view currently shows or allows before acting
        /// on it.
        /// </summary>
        bool IsMissedDaubsShown { get; }
        bool IsBingoPointerShown { get; }
        bool BallSoundsAllowed { get; }
        bool IsPowerupPointerActive { get; }
        bool IsBingoButtonEnabled(FtueCard card);
        void EnableBingoButton(FtueCard card);
        void StartRound(IReadOnlyList<FtueCard> cards);
        void EndRound();
        void PauseBalls();
        void ResumeBalls();
        void MarkCellReadyForDaub(FtueCell cell);
        void SetChestsCount(int chestsCount);
        /// <summary>
        /// ShowTip is overloaded by tip type, a pause-requesting tip or an auto-closing tip. The
        /// daub alert tip also takes its time as a preformatted string.
        /// </summary>
        void ShowTip(FtueRequestingPauseTip tip);
        void ShowTip(FtueAutoClosingTip tip);
        void ShowDaubAlertTip(FtueDaubAlertTip tip, string daubAlertTime);
        Task ContinueDaubAlertExplanationAsync(FtueBall ball);
        Task ShowWelcomeBackPopupAsync();
        void ShowShadowCard(FtueShadowCard shadowCard);
        void ApplyCollectionItems(IReadOnlyList<FtueCard> cards);
        void ApplyPowerup(IEnumerable<FtueCell> cells);
        void ChargePowerup(FtuePowerups powerups);
        void ReleasePowerup(FtuePowerups powerups);
        void ApplyDoubleXp(int cellXpPrize);
        void SetBingosLeft(int leftBingos);
        /// <summary>
        /// Delayed actions take an int delay, and CancelCardDelayedActions is the matching way to
        /// drop those of one card.
        /// </summary>
        void PlayBingoWithDelay(FtueCard card, int delay);
        void CancelCardDelayedActions(FtueCard card);
        void PostBingoPointerEventWithDelay(FtueCard card, int delay);
        void ShowBingoPointer(FtueCard card);
        void HideBingoPointer(FtueCard card);
        void PostDaubAlertEventWithDelay(FtueCell cell, int delay);
        void ShowDaubAlert(FtueCell cell);
        void HideDaubAlerts(IEnumerable<FtueCell> cells);
        void ShowPowerupPointerWithDelay(int delay);
        void HidePowerupPointer();
        void AllowBallSounds();
        void ShowCollectionItemAchieved(FtueCard card);
        Task AnimateShadowCardAsync(int durationMs);
        /// <summary>
        /// Unlike the delayed posts above, this one is awaitable and takes a token. withCentralCell
        /// says whether the middle cell is included.
        /// </summary>
        Task FlashPatternAsync(IEnumerable<FtueCell> cells, int delay, bool withCentralCell, System.Threading.CancellationToken token);
    }
}
