/*
 * Contract for the Hearts or Spades round progress bar, which can be set to an initial phase or
 * transited to an extended one, reported by IsExtendedPhase. It exposes an initial indicators
 * threshold and an indicator count. Every state change is an awaitable, cancellable task, and
 * indicator world positions serve as fly targets.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar
{
    internal interface IHosRoundProgressBarView : IContentView
    {
        bool IsExtendedPhase { get; }
        int InitialIndicatorsThreshold { get; }
        int IndicatorsCount { get; }

        Task SetInitialPhaseModeAsync(CancellationToken token);
        Task TransitToExtendedPhaseModeAsync(CancellationToken token);
        Task HitBarAsync(CancellationToken token);
        Task HighlightLevelAsync(int levelIndex, CancellationToken token);
        Task SetWinModeAsync(CancellationToken token);
        Task FillIndicatorAsync(int index, CancellationToken token);
        Vector2D GetIndicatorTargetWorldPosition(int index);
    }
}
