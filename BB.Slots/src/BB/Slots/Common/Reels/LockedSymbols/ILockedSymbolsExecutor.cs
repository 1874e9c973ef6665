/*
 * Declares the internal contract for driving locked symbols on a reel apparatus. Each member
 * receives a LockedSymbolsData together with the IApparatus it acts on. The two Task methods also
 * take a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Data;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    internal interface ILockedSymbolsExecutor
    {
        Task AnimateAsync(LockedSymbolsData symbolsData, IApparatus apparatus, CancellationToken token);
        Task RestoreAsync(LockedSymbolsData contextData, IApparatus apparatus, CancellationToken token);
        /// <summary>
        /// This is the only synchronous member. Besides the data and the apparatus, it takes a
        /// read-only list of reel stop indexes.
        /// </summary>
        void UpdateStoppedReels(LockedSymbolsData symbolsData, IReadOnlyList<int> reelStopIndexes,
                                IApparatus apparatus);
    }
}
