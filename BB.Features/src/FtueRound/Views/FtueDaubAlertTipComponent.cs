/*
 * Runs the two-step daub alert tip in the tutorial. Show writes the given time text and moves the
 * tip control to "step_1". ContinueExplanationAsync moves it to "step_2" and then flies the
 * power-up icon from the "position_a" marker to "position_b", scaling it as it goes. The Tip
 * property must be set before ContinueExplanationAsync, because the fly duration is read from it
 * there.
 */
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueDaubAlertTipComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tipControl;
        private readonly ControlNode _powerupIcon;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _powerupIconStates;
        private readonly ContainerNode _startingPosition;
        private readonly ContainerNode _endingPosition;
        private readonly BitmapTextNode _daubAlertTime;

        public FtueDaubAlertTipComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _tipControl = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("daubAlertTip");

            // The same "daubAlertTip" node is fetched again as a plain node, so that "position_b"
            // is searched beneath it while "position_a" is searched from the root.
            var parent = rootNode.FindByIdAndVerify<AbstractNode>("daubAlertTip");

            _powerupIcon = rootNode.FindByIdAndVerify<ControlNode>("powerup_icon");
            _powerupIconStates = _powerupIcon.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("powerup_icon_anim");
            _startingPosition = rootNode.FindByIdAndVerify<ContainerNode>("position_a");
            _endingPosition = parent.FindByIdAndVerify<ContainerNode>("position_b");
            _daubAlertTime = rootNode.FindByIdAndVerify<BitmapTextNode>("tf_time");
        }

        public FtueDaubAlertTip Tip { get; set; }

        public void Show(string daubAlertTime)
        {
            _daubAlertTime.SetText(daubAlertTime);
            _tipControl.ToState("step_1");
        }

        public Task ContinueExplanationAsync()
        {
            _tipControl.ToState("step_2");
            // The tip's DaubAlertFlyDurationMs is used as the duration for both the move and the
            // scale.
            return FlyRewardAnimationAsync(Tip.DaubAlertFlyDurationMs);
        }

        private async Task FlyRewardAnimationAsync(int delay)
        {
            // The icon is placed only after its animation control reaches "visible", so the flight
            // starts from a shown icon.
            await _powerupIconStates.WaitForStateAsync("visible");
            // Puts the icon on the starting marker by converting that marker's world position with
            // the icon's CalculateWorldToLocal.
            _powerupIcon.TransformModel.Position = _powerupIcon.CalculateWorldToLocal(_startingPosition.TransformModel.WorldTransform.Position);
            // The target scale comes from the two markers' bounding sizes, using Fill stretching
            // in both directions, so the icon ends sized to the ending marker.
            Vector2D scale = Stretch.CalculateScale(StretchMode.Fill, StretchDirection.Both, _endingPosition.BoundingRect.Size(), _startingPosition.BoundingRect.Size());
            // The move and scale actions run together on the root's frame pulse, and awaiting the
            // combined action ends the task.
            await new Monosyne.Actions.Parallel(
                    _powerupIcon.GetMoveAction(_endingPosition, delay, _startingPosition),
                    _powerupIcon.GetScaleAction(scale, delay))
                .StartActionAsync(_rootNode.GetFramePulse());
        }
    }
}
