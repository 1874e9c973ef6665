/*
 * Shows the dashboard's round progress: a progress bar and a "round/last" label, both taken from a
 * ProgressPass model. Setup places the bar at the current round value with no animation.
 * SetNewRound resets the bar to zero for the new goal. IncreaseProgress animates the bar to a
 * target value, so it is normally called after Setup or SetNewRound.
 */
using BB.Features.Common.Extension;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.PickCrab.Lobby.Resources.Views.Components
{
    internal class PickCrabRoundProgressComponent : IPickCrabRoundProgressComponent
    {
        private readonly ProgressBarNode _progress;
        private readonly AbstractTextRendererNode _roundNumber;

        public PickCrabRoundProgressComponent(AbstractNode content)
        {
            _progress = content.FindByIdAndVerify<ProgressBarNode>("progress");
            _roundNumber = content.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");

            RewardsComponent = content.FindAndWrapWithRewardsComponent("round_reward");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void Setup(ProgressPass progressPassModel)
        {
            SetRoundNumber(progressPassModel);
            // Passes 0, RoundValue and RoundGoal, so the bar jumps straight to the saved progress.
            _progress.Numeric.SetValues(0, progressPassModel.Progress.RoundValue, progressPassModel.Progress.RoundGoal);
        }

        public void SetNewRound(ProgressPass progressPassModel)
        {
            // The value is reset to 0 before the label changes, using the new round's goal.
            _progress.Numeric.SetValues(0, 0, progressPassModel.Progress.RoundGoal);
            SetRoundNumber(progressPassModel);
        }

        public void IncreaseProgress(int currentValue, int durationMs)
        {
            // currentValue is an absolute target, not an increment. The bar moves linearly from
            // its present value to that target over durationMs, driven by the bar's own frame
            // pulse.
            ActionUtils.StartAction(new AnimateProgressBarValueAction(_progress, currentValue, durationMs, MathHelper.LinearFloatInterpolationDelegate), _progress.FramePulse);
        }

        private void SetRoundNumber(ProgressPass progressPassModel)
        {
            // With RoundNumber 3 and LastNumber 10 the label reads "3/10".
            _roundNumber.SetText($"{progressPassModel.Progress.RoundNumber}/{progressPassModel.LastNumber}");
        }
    }
}
