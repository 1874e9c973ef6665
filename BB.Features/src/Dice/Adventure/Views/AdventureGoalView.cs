/*
 * Wraps the adventure goal widget, made of a state-driven node with id "goal" and a progress bar
 * with id "goal_progress", both found and verified at construction. Show and idle switch the goal
 * node's state directly. The increase, decrease and hide methods only return interval actions that
 * change state and wait, choosing a gold state for the Golden skin type; callers run those actions
 * themselves. Progress is either set at once through SetProgress or animated with a linear
 * interpolation action.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using static BB.Features.Dice.Communication.Dtos.GetData.Actions.UpdateProgressSkinType;

namespace BB.Features.Dice.Adventure.Views
{
    internal class AdventureGoalView : UiControl, IAdventureGoalView
    {
        private readonly ProgressBarNode _progressBarNode;
        private readonly IControlComponentHolder _goalNode;

        public AdventureGoalView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            this._goalNode = this._rootNode.FindByIdAndVerify<IControlComponentHolder>("goal");
            this._progressBarNode = this._rootNode.FindByIdAndVerify<ProgressBarNode>("goal_progress");
        }

        public Task ShowAsync()
        {
            return this._goalNode.ToStateAsync("show");
        }

        public void Idle()
        {
            this._goalNode.ToState("idle");
        }

        /// <summary>
        /// Builds, without starting it, an action that moves the bar to value over durationMs
        /// milliseconds with linear interpolation.
        /// </summary>
        public AbstractIntervalAction GetChangeProgressAction(float value, int durationMs)
        {
            return new AnimateProgressBarValueAction(this._progressBarNode, value, durationMs,
                MathHelper.LinearFloatInterpolationDelegate);
        }

        /// <summary>
        /// Default maps to "increase" and Golden to "increase_gold"; any other value throws
        /// ArgumentOutOfRangeException. GetHideAction and GetDecreaseAction follow the same
        /// mapping.
        /// </summary>
        public AbstractIntervalAction GetIncreaseAction(UpdateProgressSkinType skinType)
        {
            switch (skinType)
            {
                case Default:
                    return this._goalNode.ChangeStateAndWait("increase");
                case Golden:
                    return this._goalNode.ChangeStateAndWait("increase_gold");
                default:
                    throw new ArgumentOutOfRangeException(nameof(skinType), skinType, null);
            }
        }

        public AbstractIntervalAction GetHideAction(UpdateProgressSkinType skinType)
        {
            switch (skinType)
            {
                case Default:
                    return this._goalNode.ChangeStateAndWait("hide");
                case Golden:
                    return this._goalNode.ChangeStateAndWait("hide_gold");
                default:
                    throw new ArgumentOutOfRangeException(nameof(skinType), skinType, null);
            }
        }

        public AbstractIntervalAction GetDecreaseAction(UpdateProgressSkinType skinType)
        {
            switch (skinType)
            {
                case Default:
                    return this._goalNode.ChangeStateAndWait("decrease");
                case Golden:
                    return this._goalNode.ChangeStateAndWait("decrease_gold");
                default:
                    throw new ArgumentOutOfRangeException(nameof(skinType), skinType, null);
            }
        }

        /// <summary>
        /// SetValues takes its arguments in min, value, max order, unlike this method's min, max,
        /// value parameters. The bounds are ints while value is a float.
        /// </summary>
        public void SetProgress(int minValue, int maxValue, float value)
        {
            this._progressBarNode.Numeric.SetValues(minValue, value, maxValue);
        }
    }
}
