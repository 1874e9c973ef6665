/*
 * Controls the charge bar widget: its visibility states, the boost label, a numbered skin, and the
 * milestone progress bar with its own skin and marker states. AdjustMilestoneProgressBar sets the
 * bar's range and value for one milestone segment. SetMilestoneProgress then moves only the value.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeChargeBarComponent : IBeeChargeBarComponent
    {
        private readonly IControlComponentHolder _chargeWidgetStates;
        private readonly IControlComponentHolder _boostStates;
        private readonly IControlComponentHolder _skinStates;
        private readonly IControlComponentHolder _progressBarSkinStates;
        private readonly IControlComponentHolder _milestoneStates;

        private readonly ProgressBarNode _progressBar;

        public BeeChargeBarComponent(AbstractNode rootNode)
        {
            _chargeWidgetStates = rootNode.FindById<IControlComponentHolder>("charge_widget");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo_label");
            
            _skinStates = rootNode.FindById<IControlComponentHolder>("skin");
            _progressBarSkinStates = rootNode.FindById<IControlComponentHolder>("milestone_states");
            _milestoneStates = rootNode.FindById<IControlComponentHolder>("milestone");
            _progressBar = rootNode.FindById<ProgressBarNode>("milestone_progress");
        }

        public void SetHiddenState() => _chargeWidgetStates.ToState("hidden");

        public Task SetInitStateAsync() => _chargeWidgetStates.ToStateAsync("init");

        public void SetFastModeState() => _boostStates.ToState("on");

        /// <summary>
        /// The mode number becomes the state name, for example mode 2 gives "x2".
        /// </summary>
        public void SetSkinState(int mode) => _skinStates.ToState($"x{mode}");

        public void AdjustMilestoneProgressBar(int startMilestoneValue, int currentMilestoneValue, int endMilestoneValue, bool isLast)
        {
            // A segment that starts at 0 counts as the first one, and it gets a "start" variant of
            // its marker state.
            var isFirst = startMilestoneValue == 0;
            // The four outcomes are as follows. Start 0 and last gives "start_jackpot", start 0
            // and not last gives "start", start 500 and last gives "jackpot", and start 500 and
            // not last gives "regular".
            if (isLast)
            {
                _milestoneStates.ToState(isFirst ? "start_jackpot" : "jackpot");
            }
            else
            {
                _milestoneStates.ToState(isFirst ? "start" : "regular");
            }

            // The start, current and end values are passed straight to the bar's numeric component
            // in that order.
            _progressBar.Numeric.SetValues(startMilestoneValue, currentMilestoneValue, endMilestoneValue);
        }

        public void SetMilestoneProgress(float progress)
        {
            // Writes only the current value, so the other values set by AdjustMilestoneProgressBar
            // are not touched here.
            _progressBar.Numeric.Value = progress;
        }

        public Task SetMilestoneResetStateAsync()
        {
            // The reset and show-progress states belong to the "milestone_states" holder, not the
            // "milestone" marker holder.
            return _progressBarSkinStates.ToStateAsync("reset");
        }

        public void SetMilestoneProgressState()
        {
            _progressBarSkinStates.ToState("show_progress");
        }
    }
}
