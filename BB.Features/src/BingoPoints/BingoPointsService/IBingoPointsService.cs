/*
 * Bingo points service contract that holds the latest BingoPointsInfo, raises BingoPointsUpdated
 * with it, and exposes the error code left by reward collection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Bonus.BingoPoints;

namespace BB.Features.BingoPoints.BingoPointsService
{
    public interface IBingoPointsService
    {
        event Action<BingoPointsInfo> BingoPointsUpdated; 
        BingoPointsInfo BingoPointsInfo { get; }
        int CollectRewardsErrorCode { get; }
        
        Task CollectRewardsAsync(int[] rewardIds, CancellationToken token);
        void UpdateBingoPointsInfo();
        /// <summary>
        /// Returns a bool that the caller can await, unlike the void UpdateBingoPointsInfo, which
        /// gives the caller nothing to await.
        /// </summary>
        Task<bool> UpdateBingoPointsInfoAsync(IViewContext viewContext, CancellationToken token);
    }
}
