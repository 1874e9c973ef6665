/*
 * Holds and displays the running reward amount. Initialize sets the starting value. Each Multiply
 * updates the stored amount at once and starts an animation in which the label counts from the old
 * value to the new one, halfway through the panel's show enter action, in parallel with the switch
 * to show. An optional old amount is multiplied and animated the same way when it has a value.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public class DoorsRewardPanelComponent : IDoorsRewardPanelComponent
    {
        /// <summary>
        /// Formats with group separators, e.g. 12345 as 12,345 under an English culture.
        /// </summary>
        private const string CommaSeparatedTemplate = "{0:n0}";
        private const int MultiplyingTimeMs = 250;
        private readonly AbstractTextRendererNode _oldText;
        private readonly AbstractTextRendererNode _currentText;
        private readonly IControlComponentHolder _states;
        private readonly ContainerNode _rootNode;
        private long _currentAmount;
        /// <summary>
        /// While null, the amount_old label is neither animated nor multiplied.
        /// </summary>
        private long? _oldAmount;

        public DoorsRewardPanelComponent(ContainerNode rootNode)
        {
            // The panel root itself serves as the state holder. The as cast yields null when the
            // node is not one.
            _states = rootNode as IControlComponentHolder;
            _rootNode = rootNode;
            RewardContainer = _rootNode;
            _currentText = rootNode.FindById<AbstractTextRendererNode>("amount");
            _oldText = rootNode.FindById<AbstractTextRendererNode>("amount_old");
        }

        public ContainerNode RewardContainer { get; }

        public void Initialize(long currentAmount)
        {
            _currentAmount = currentAmount;
            _currentText.SetText(_currentAmount.ToCommaSeparatedString());
        }

        public Vector2D GetMultiplierTargetWorldPosition()
        {
            // Looked up on every call, and the current world position is returned.
            var multiplierTarget = _rootNode.FindById<AbstractNode>("multiplier_target");
            return multiplierTarget.TransformModel.WorldTransform.Position;
        }

        /// <summary>
        /// Example: amount 1000, multiplier 3, show enter action 400 ms. The label waits 200 ms,
        /// then counts from 1000 to 3000 over 250 ms while the state changes to show.
        /// </summary>
        public void Multiply(int multiplier, IFramePulse framePulse)
        {
            var multiplyingAction = new Parallel(
                new Sequence(
                    new EmptyIntervalAction(_states.StateMachine.FindStateById("show").EnterAction.DurationInMilliseconds / 2),
                    new AnimateTextLabelLongValueAction(
                        _currentText, 
                        _currentAmount, 
                        _currentAmount * multiplier,
                        MultiplyingTimeMs, 
                        MathHelper.LinearLongInterpolationDelegate, 
                        CommaSeparatedTemplate)),
                _states.ChangeStateAndWait("show"));

            // Updated before the animation plays, so a second Multiply starts from 3000 even while
            // the first animation is still counting.
            _currentAmount *= multiplier;
            if (_oldAmount != null)
            {
                multiplyingAction = new Parallel(
                    multiplyingAction,
                    new AnimateTextLabelLongValueAction(
                        _oldText,
                         (long)_oldAmount,
                         (long)_oldAmount * multiplier,
                         MultiplyingTimeMs,
                         MathHelper.LinearLongInterpolationDelegate,
                         CommaSeparatedTemplate));

                _oldAmount *= multiplier;
            }

            // Started without waiting. Multiply returns before the animation ends.
            multiplyingAction.StartAction(framePulse);
        }
    }
}
