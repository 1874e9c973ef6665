/*
 * Disposable mission indicator that updates from a mission state, current and total bingo counts
 * and the next mission start time, and shows a progress bar.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal interface IChefDockIconMissionIndicatorComponent : IDisposable
    {
        Task ShowProgressBarAsync();
        void Update(ChefMissionState state, int currentBingoCount, int totalBingoCount, DateTime nextMissionStartTime);
    }
}
