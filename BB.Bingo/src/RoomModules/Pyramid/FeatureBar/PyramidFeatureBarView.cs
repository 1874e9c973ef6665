/*
 * Pyramid feature bar view built from a scene tree. It finds its nodes by id, shows progress as a
 * fill and a percent label, and switches state holders for the bar, character and progress
 * animations. The controller sets a static starting value and then animates increases. Once the
 * complete animation has played, every later target hit also plays the character states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Threading.Tasks;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Pyramid.FeatureBar
{
    internal class PyramidFeatureBarView : UiControl, IPyramidFeatureBarView
    {
        private const int UpdateProgressTimeMs = 500;

        private readonly AbstractNode _targetNode;
        private readonly ProgressBarNode _progressBarNode;
        private readonly AbstractTextRendererNode _progressTextNode; 

        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _barStates;
        private readonly IControlComponentHolder _characterStates;

        /// <summary>
        /// Last value shown and the bar maximum; the animated path uses both to compute the label's
        /// starting and ending percent.
        /// </summary>
        private int _currentValue;
        private int _maxValue;

        /// <summary>
        /// Set by PlayCompleteAnimation and never cleared here.
        /// </summary>
        private bool _isProgressFilled;

        public PyramidFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindById<AbstractNode>("target_ph");

            _progressStates = rootNode.FindById<IControlComponentHolder>("progress_states");
            _barStates = rootNode.FindById<IControlComponentHolder>("bar");
            _characterStates = rootNode.FindById<IControlComponentHolder>("character");

            _progressBarNode = rootNode.FindById<ProgressBarNode>("progress_fill");
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>("progress_txt");
        }

        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void SetProgressStatic(int value, int maxValue)
        {
            _currentValue = value;
            _maxValue = maxValue;

            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
            // The label shows a percent from GetDisplayPercent, not the raw value.
            _progressTextNode.SetText(MathUtils.GetDisplayPercent(value, maxValue).ToString());
        }

        public Task SetProgressAnimatedAsync(int value)
        {
            // The fill and the label animate side by side for UpdateProgressTimeMs, with the label
            // running from the old value's percent to the new one's.
            var action = new Parallel(new AbstractAction[] {
                new AnimateProgressBarValueAction(_progressBarNode, value, UpdateProgressTimeMs, MathHelper.LinearFloatInterpolationDelegate),
                new AnimateTextLabelIntValueAction(_progressTextNode, MathUtils.GetDisplayPercent(_currentValue, _maxValue), MathUtils.GetDisplayPercent(value, _maxValue), UpdateProgressTimeMs, MathHelper.LinearIntInterpolationDelegate)});

            // Stored before the action runs, so the next call starts its label from this target
            // even if this animation is still playing.
            _currentValue = value;
            return action.StartActionAsync(_rootNode.GetFramePulse());
        }

        public void PlayTargetAnimation()
        {
            _barStates.ToState("default");
            _barStates.ToState("anim");

            if (_isProgressFilled)
            {
                _characterStates.ToState("cycle");
                _characterStates.ToState("hit");
                
            }
        }

        public void PlayCompleteAnimation()
        {
            _progressStates.ToState("bonus");
            _isProgressFilled = true;
        }
    }
}
