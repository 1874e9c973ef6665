/*
 * Mobile in-round progress bar view. It finds its fill bar, percent labels, animation holders,
 * target placeholders and toggle button in the scene tree, then shows progress either instantly or
 * by animating fill and percent together. It remembers the last value and maximum so an animated
 * update can count the percent up from where it was. The collapsed and expanded layouts each have
 * their own target point and win animation, chosen by the Collapsed flag that the wrap and unwrap
 * calls set. Clicks on the button are re-raised as Clicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    internal class DoorsRoundProgressBarViewMobile : UiControl, IDoorsRoundProgressBarViewMobile
    {
        /// <summary>
        /// Duration in milliseconds of each animated progress update on mobile, shared by the bar
        /// and the labels.
        /// </summary>
        private const int UpdateProgressTimeMs = 1300;

        private readonly ProgressBarNode _progressBarNode;
        private readonly AbstractButtonNode _button;
        private readonly List<AbstractTextRendererNode> _progressTextNodes;
        private readonly AbstractNode _targetNode;

        private readonly IControlComponentHolder _headAnimNode;
        private readonly IControlComponentHolder _topAnimNode;
        private readonly IControlComponentHolder _collapsedAnimNode;

        private readonly AbstractNode _targetCollapsedNode;

        public event Action Clicked = () => { };

        /// <summary>
        /// Last value and maximum shown. SetProgressStatic sets both, but SetProgressAnimatedAsync
        /// sets only the value, so a static call is needed first to supply the maximum used in the
        /// animated percent.
        /// </summary>
        private int _currentValue;
        private int _maxValue;

        public DoorsRoundProgressBarViewMobile(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            // Target placeholder inside the collapsed layout, used as the progress target point
            // while collapsed.
            _targetCollapsedNode = rootNode
                .FindById<AbstractNode>("collapsed")
                .FindById<AbstractNode>("target_ph");
            _progressBarNode = rootNode.FindById<ProgressBarNode>("progress_fill");
            // Target placeholder inside the fill bar, used while expanded.
            _targetNode = _progressBarNode.FindById<AbstractNode>("target_ph");
            _headAnimNode = rootNode.FindById<IControlComponentHolder>("head");
            _topAnimNode = rootNode.FindById<IControlComponentHolder>("top");
            _collapsedAnimNode = rootNode.FindById<IControlComponentHolder>("collapsed");
            _progressTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("progress_txt");
                

            _button = rootNode.FindById<AbstractButtonNode>("btn");
            _button.Clicked += () => Clicked();
            Collapsed = true;
        }

        public bool Collapsed { get; private set; }


        /// <summary>
        /// Picks the target point of the layout currently in use, so callers aim at what is
        /// visible.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => Collapsed
            ? _targetCollapsedNode.TransformModel.WorldTransform.Position
            : _targetNode.TransformModel.WorldTransform.Position;

        public Task SetProgressAnimatedAsync(int value)
        {
            // Builds one label animation per percent text node plus one bar animation, and runs
            // them all in parallel.
            var actions = new List<AbstractAction>();
            foreach (var progressTextNode in _progressTextNodes)
            {
                // Each label counts between percents computed against the stored maximum. For
                // example, with maximum 200, moving from 50 to 100 animates from
                // GetDisplayPercent(50, 200) to GetDisplayPercent(100, 200).
                actions.Add(new AnimateTextLabelIntValueAction(
                    progressTextNode, 
                    MathUtils.GetDisplayPercent(_currentValue, _maxValue), 
                    MathUtils.GetDisplayPercent(value, _maxValue),
                    UpdateProgressTimeMs, 
                    MathHelper.LinearIntInterpolationDelegate)
                );
            }
            // The bar animation takes only the target value; the maximum stays whatever
            // SetProgressStatic last set.
            actions.Add(new AnimateProgressBarValueAction(
                _progressBarNode, 
                value, 
                UpdateProgressTimeMs, 
                MathHelper.LinearFloatInterpolationDelegate));
            // Stored before the animation finishes, so a call made mid-animation starts its labels
            // from this new value rather than from what is on screen.
            _currentValue = value;
            // Starts the combined action on the root node's frame pulse and returns its task.
            return new Parallel(actions).StartActionAsync(_rootNode.GetFramePulse());
        }


        /// <summary>
        /// Sets the bar and labels at once without animation, and records value and maximum as the
        /// base for later animated updates.
        /// </summary>
        public void SetProgressStatic(int value, int maxValue)
        {
            _currentValue = value;
            _maxValue = maxValue;
            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
            foreach (var progressTextNode in _progressTextNodes)
            {
                progressTextNode.SetText(MathUtils.GetDisplayPercent(value, maxValue).ToString());
            }
        }

        public Task CollapseAsync()
        {
            Collapsed = true;
            return DecorateWithDisableRackButtonAsync(() => _button.ToStateAsync("wrap"));
        }

        public Task UncollapseAsync()
        {
            Collapsed = false;
            return DecorateWithDisableRackButtonAsync(() => _button.ToStateAsync("unwrap"));
        }

        private async Task DecorateWithDisableRackButtonAsync(Func<Task> task)
        {
            // Disables the button during the wrap or unwrap state change, so a second tap cannot
            // start another transition. The button is enabled again once the state task completes.
            _button.WidgetState = WidgetState.Disabled;
            await task();
            _button.WidgetState = WidgetState.Normal;
        }

        public void PlayTargetAnimation()
        {
            // The head hit animation belongs to the expanded layout, so nothing plays while
            // collapsed.
            if (!Collapsed)
                _headAnimNode.ToState("hit");
        }

        public void PlayCompleteAnimation()
        {
            // Plays the win state on whichever layout is visible: the collapsed holder when
            // collapsed, otherwise the top holder.
            if (Collapsed)
                _collapsedAnimNode.ToState("win");
            else
                _topAnimNode.ToState("win");
        }

        /// <summary>
        /// No show animation plays in this view.
        /// </summary>
        public void ShowAnimation()
        {
        }
    }
}
