/*
 * The summary progress state. Its progress is set in percent and can be increased to an end
 * percent or highlighted.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateProgressStateView : IRoundSummaryPartialView {
        void SetProgress(int currentProgressPercentValue);

        /// <summary>
        /// Both animated steps take a frame pulse and a cancellation token.
        /// </summary>
        Task IncreaseAsync(int endPercentValue, IFramePulse framePulse, CancellationToken cancellationToken);
        Task HighLightAsync(IFramePulse framePulse, CancellationToken cancellationToken);
    }
}
