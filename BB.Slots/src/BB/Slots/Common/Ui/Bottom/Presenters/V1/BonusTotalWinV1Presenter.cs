/*
 * Shows the running bonus win total. Each BonusWinningsAdded from the aggregator counts the text
 * up from the last amount to the new one, BonusWinningsRestored sets it at once, and a change of
 * bottom panel state resets the text to 0. The last amount is kept in _amount so each count-up
 * starts where the previous one ended.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class BonusTotalWinV1Presenter : AbstractBottomUiPresenter<ContainerNode>
    {
        private const int DefaultValue = 0;
        private readonly ColorCorrectionNode _containerColorNode;
        private readonly ColorCorrectionNode _textColorNode;
        private readonly MachineEventsAggregator _aggregator;
        [NotNull]
        private readonly BitmapTextNode _text;
        [NotNull]
        private readonly Animator _animator;
        /// <summary>
        /// Last amount counted to or restored, used as the start of the next count-up.
        /// </summary>
        private long _amount;
        [CanBeNull]
        private BottomPanelPresenterState _currentState;

        public BonusTotalWinV1Presenter([NotNull] ContainerNode container,
            [NotNull] IFramePulse pulse,
            [CanBeNull] ColorCorrectionNode containerColorNode,
            [CanBeNull] ColorCorrectionNode textColorNode,
            [NotNull] IColorDataProvider colorData,
            [NotNull] BitmapTextNode text,
            [NotNull] MachineEventsAggregator aggregator) : base(container, colorData)
        {
            _containerColorNode = containerColorNode;
            _textColorNode = textColorNode;
            _aggregator = aggregator;
            _aggregator.BonusWinningsAdded.Subscribe(UpdateTotalWin);
            _aggregator.BonusWinningsRestored.Subscribe(RestoreTotalWin);
            _text = text;
            _animator = new Animator(pulse);
            _text.ChangeText(DefaultValue.ToCommaSeparatedString(), null);
        }

        private void UpdateTotalWin(long amount)
        {
            // While the container is hidden the update is dropped entirely, _amount included, so
            // the next visible update counts from the older value.
            if (ContainerNode.Visible)
            {
                // Counts in discrete steps over 1000, e.g. from 2,000 to 5,000, writing each step
                // with comma grouping.
                _animator.LinearDiscreteInterpolation(
                    1000,
                    _amount,
                    amount,
                    f => _text.SetText(f.ToCommaSeparatedString()));
                _animator.Start();
                // Stored right after starting, so a win that arrives mid-animation starts from the
                // target of the running one.
                _amount = amount;
            }
        }

        private void RestoreTotalWin(long amount)
        {
            _amount = amount;
            // Restore jumps straight to the value without animating.
            _text.SetText(amount.ToCommaSeparatedString());
        }

        public override void UpdateState([NotNull] BottomUiState state)
        {
            if (_currentState == null || !_currentState.Equals(state.BottomPanelState))
            {
                // Any change of bottom panel state resets the text to 0; _amount keeps its value.
                _text.ChangeText(DefaultValue.ToCommaSeparatedString(), null);
                _currentState = state.BottomPanelState;
            }
        }

        public override void Adjust()
        {
            AdjustNode(_containerColorNode, "total_win_cont");
            AdjustNode(_textColorNode, "tf_total_win_cont");
        }

        public override void Dispose()
        {
            _animator.DisposeIfNotNull();
            _aggregator.BonusWinningsAdded.Unsubscribe(UpdateTotalWin);
            _aggregator.BonusWinningsRestored.Unsubscribe(RestoreTotalWin);
        }
    }
}
