/*
 * Shows Chef mission progress as "current/total" text and as a progress bar whose state is chosen
 * by the total. Update fills the bar for scheduled and active missions. For a scheduled mission it
 * also starts a cool-off countdown to the next mission's start, and when that countdown stops the
 * bar plays its "show" state. The Stopped handler is removed at the start of every Update and
 * added again only for Scheduled, so at most one subscription exists. Dispose removes it and
 * disposes the countdown.
 */
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using System;
using BB.Utils;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    /// <summary>
    /// Controls visualization of the notification of that Chef's mission has progress for his next mission.
    /// </summary>
    internal class ChefWidgetMissionIndicatorComponent : IChefWidgetMissionIndicatorComponent
    {
        private readonly AbstractTextRendererNode _progressText;
        private readonly ProgressBarNode _progressNode;
        private readonly IControlComponentHolder _progressBarStates;
        private readonly Countdown _missionCoolOffCountdown;

        public ChefWidgetMissionIndicatorComponent(AbstractNode rootNode)
        {
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_current_progress");
            _progressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("mission_pbar");
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mission_progress");
            _missionCoolOffCountdown = new Countdown(_progressBarStates.FramePulse);
        }

        /// <summary>
        /// Returns the transition task so a caller can await it.
        /// </summary>
        public Task ShowProgressBarAsync()
        {
            return _progressBarStates.ToStateAsync("show");
        }

        public void Update(ChefMissionState state, int currentBingoCount, int totalBingoCount, DateTime nextMissionStartTime)
        {
            // Removed first so repeated Scheduled updates keep a single subscription; removing a
            // handler that is not subscribed does nothing.
            _missionCoolOffCountdown.Stopped -= OnMissionCoolOffCountdownStopped;

            switch (state)
            {
                case ChefMissionState.Scheduled:
                    
                    UpdateProgressBar(currentBingoCount, totalBingoCount);
                    // Other states do not stop the countdown; they only drop its Stopped handler.
                    _missionCoolOffCountdown.Start(nextMissionStartTime);
                    _missionCoolOffCountdown.Stopped += OnMissionCoolOffCountdownStopped;
                    break;
                
                case ChefMissionState.Active:
                    
                    UpdateProgressBar(currentBingoCount, totalBingoCount);
                    break;
            }
        }
        
        public void Dispose()
        {
            _missionCoolOffCountdown.Stopped -= OnMissionCoolOffCountdownStopped;
            _missionCoolOffCountdown.Dispose();
        }

        private void OnMissionCoolOffCountdownStopped(TimeSpan _)
        {
            // The returned task is not awaited.
            ShowProgressBarAsync();
        }

        private void UpdateProgressBar(int currentBingoCount, int totalBingoCount)
        {
            _progressText.SetText($"{currentBingoCount}/{totalBingoCount}");
            // Example: 3 of 5 gives the text "3/5", the bar state "count_5" and the values 0, 3
            // and 5, so the bar needs a state for each total used.
            _progressNode.ToState($"count_{totalBingoCount}");
            _progressNode.Numeric.SetValues(0f, currentBingoCount, totalBingoCount);
        }
    }
}
