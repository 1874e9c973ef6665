/*
 * Apparatus unit contract for spinning and stopping reels, either all at once or one reel by
 * index. Start calls take an optional SpinStartParams, one for a single reel or an array for all
 * reels. Stop calls take stop data together with ReelAnticipationInfo and a forceStopToken.
 * Separate wait methods let callers await acceleration, the stop of all reels, or the stop of one
 * reel. StopReels is the only synchronous member.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Reels.Anticipator;

namespace BB.Slots.Common.Reels.Units
{
    public interface ISpinUnit : IApparatusUnit
    {
        /// <summary>
        /// parameters defaults to null, so callers may leave out start parameters.
        /// </summary>
        Task StartReelAsync(int index, CancellationToken token, SpinStartParams parameters = null);
        Task StartReelsAsync(CancellationToken token, SpinStartParams[] parameters = null);
        /// <summary>
        /// Takes a single stop index per list entry, in contrast with the overload below, which
        /// takes a sequence of positions per reel.
        /// </summary>
        Task StopReelsAsync(IReadOnlyList<int> stopIndexes, IReadOnlyList<ReelAnticipationInfo> anticipationInfo, CancellationToken forceStopToken);
        /// <summary>
        /// Takes one sequence of symbol positions per reel, in reel order, and one anticipation
        /// entry per reel.
        /// </summary>
        Task StopReelsAsync(IEnumerable<IEnumerable<int>> stopReels, IReadOnlyList<ReelAnticipationInfo> anticipationInfo, CancellationToken forceStopToken);
        Task WaitForAccelerateAsync(CancellationToken token);
        Task WaitForStopAsync(CancellationToken forceStopToken);
        /// <summary>
        /// Awaits one reel by index, while WaitForStopAsync takes no index.
        /// </summary>
        Task WaitForReelStopAsync(int index, CancellationToken token);
        /// <summary>
        /// Takes the same parameters as the single-index StopReelAsync below; playStopSound is
        /// given on each call.
        /// </summary>
        Task StopReelAndWaitAsync(int index, int stopIndex, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken);
        Task StopReelAsync(int index, int stopIndex, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken);
        /// <summary>
        /// Takes a sequence of positions, winTape, in place of a single stop index, in the same
        /// shape as one reel's entry in the enumerable StopReelsAsync overload.
        /// </summary>
        Task StopReelAsync(int index, IEnumerable<int> winTape, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken);
        /// <summary>
        /// Takes only the stop indexes, with no anticipation info and no token.
        /// </summary>
        void StopReels(IReadOnlyList<int> stopIndexes);
    }
}
