/*
 * Declares a progress counter component that sets the collected count and progress, and awaits
 * show, collect and timed tooltip steps. It also switches mode by index and raises
 * ReadyToHitCharacter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailProgressCounterComponent
    {
        event Action ReadyToHitCharacter;
        
        void SetProgress(int collectedItemsCount, int progress);
        Task ShowAsync();
        Task CollectAsync();
        Task ShowTooltipAsync(int tooltipDurationMs, CancellationToken token);
        
        void SetMode(int modeIndex);
    }
}
