/*
 * Shows chef mission progress on a dock icon: a "current/total" text, a progress bar styled by the
 * total count, and a state holder that reveals the bar. In the cool-off state it also runs a
 * countdown toward the next mission start, and when that countdown stops it shows the bar again.
 * Update can be called many times; it detaches the stop handler first so at most one subscription
 * exists. Dispose detaches the handler and releases the countdown.
 */
using System;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.FeaturedDocks.View;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefDockIconMissionIndicatorComponent : IChefDockIconMissionIndicatorComponent
    {
        private readonly AbstractTextRendererNode _progressText;
        private readonly ProgressBarNode _progressNode;
        private readonly IControlComponentHolder _progressBarStates;
        private readonly Countdown _missionCoolOffCountdown;

        public ChefDockIconMissionIndicatorComponent(ContainerNode rootNode)
        {
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_current_progress");
            _progressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("mission_pbar");
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mission_progress");
            _missionCoolOffCountdown = new Countdown(rootNode.GetFramePulse(), 1000f, 1000f);
        }

        public Task ShowProgressBarAsync()
        {
            return _progressBarStates.ToStateAsync("show");
        }

        public void Update(ChefMissionState state, int currentBingoCount, int totalBingoCount, DateTime nextMissionStartTime)
        {
            // Detaching first stops repeated Update calls from stacking handlers. Only the CoolOff
            // branch attaches the handler again, so every other state leaves it off.
            _missionCoolOffCountdown.Stopped -= OnMissionCoolOffCountdownStopped;
            
            switch (state)
            {
                // Any state other than CoolOff and InProgress leaves the text and the bar
                // untouched.
                case ChefMissionState.CoolOff:
                    UpdateProgressBar(currentBingoCount, totalBingoCount);
                    _missionCoolOffCountdown.Start(nextMissionStartTime);
                    _missionCoolOffCountdown.Stopped += OnMissionCoolOffCountdownStopped;
                    break;
                case ChefMissionState.InProgress:
                    UpdateProgressBar(currentBingoCount, totalBingoCount);
                    break;
            }
        }

        private void OnMissionCoolOffCountdownStopped(TimeSpan _)
        {
            ShowProgressBarAsync();
        }

        public void Dispose()
        {
            _missionCoolOffCountdown.Stopped -= OnMissionCoolOffCountdownStopped;
            _missionCoolOffCountdown.Dispose();
        }
        
        /// <summary>
        /// For example, current 3 and total 5 give the text "3/5", the bar state "count_5", and
        /// numeric values 0, 3, 5.
        /// </summary>
        private void UpdateProgressBar(int currentBingoCount, int totalBingoCount)
        {
            _progressText.SetText(string.Format("{0}/{1}", currentBingoCount, totalBingoCount));
            _progressNode.ToState(string.Format("count_{0}", totalBingoCount));
            _progressNode.Numeric.SetValues(0, currentBingoCount, totalBingoCount);
        }
    }
}
