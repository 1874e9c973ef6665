/*
 * Drives the bet tooltip's show and hide animation through a progress bar with id progress, whose
 * value runs from 0 (hidden) to 1 (shown). It turns that into four events: Showing and Hiding as
 * soon as a move starts, Shown and Hidden when an animation ends at an end point. Show and Hide
 * stop any running move and restart from the current value, so a reversal mid-way continues from
 * where it was. Without a progress node every call does nothing and no event is raised.
 */
using System;
using System.Linq;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using JetBrains.Annotations;
    public class BetTooltipStateDistributor : IDisposable
    {
        public event Action TooltipShown = () => { };

        public event Action TooltipHidden = () => { };

        public event Action TooltipShowing = () => { };

        public event Action TooltipHiding = () => { };

        private const int AnimationTime = 800;
        private const int MaxAnimPosition = 1;
        private const int MinAnimPosition = 0;
        [CanBeNull]
        private readonly ProgressBarNode _node;
        [CanBeNull]
        private readonly Animator _animator;

        public BetTooltipStateDistributor([NotNull] ContainerNode container)
        {
            _node = container.Children.FindByTypeAndId<ProgressBarNode>("progress").FirstOrDefault();
            if (_node != null)
            {
                _animator = new Animator(_node.FramePulse);
                _animator.Done += OnAnimationDone;
                // Starts the tooltip moving to hidden; the TooltipHiding raised here fires before
                // any owner can have subscribed.
                Hide();
            }
        }

        private void OnAnimationDone()
        {
            var position = _node.Numeric.Value;
            // Only an exact end value raises an event; an animation that ends elsewhere raises
            // none.
            switch (position)
            {
                case MinAnimPosition:
                    OnTooltipHidden();
                    break;
                case MaxAnimPosition:
                    OnTooltipShown();
                    break;
            }
        }

        public void Show()
        {
            if (_node == null)
            {
                return;
            }

            OnTooltipShowing();
            _animator.Stop();
            var value = _node.Numeric.Value;
            // Duration scales with the distance left: from 0.25 up to 1 takes 800 × 0.75 = 600
            // rather than the full 800.
            _animator.LinearInterpolation(
                AnimationTime * (MaxAnimPosition - value),
                value,
                MaxAnimPosition,
                f => _node.Numeric.Value = f);
            _animator.Start();
        }

        public void Hide()
        {
            if (_node == null)
            {
                return;
            }

            OnTooltipHiding();
            _animator.Stop();
            var value = _node.Numeric.Value;
            // Going down from value v takes 800 × v, e.g. 0.5 gives 400.
            _animator.LinearInterpolation(
                AnimationTime * value,
                value,
                MinAnimPosition,
                f => _node.Numeric.Value = f);

            _animator.Start();
        }

        protected virtual void OnTooltipShown()
        {
            TooltipShown();
        }

        protected virtual void OnTooltipHidden()
        {
            TooltipHidden();
        }

        protected virtual void OnTooltipShowing()
        {
            TooltipShowing();
        }

        protected virtual void OnTooltipHiding()
        {
            TooltipHiding();
        }

        public void Dispose()
        {
            if (_animator != null)
            {
                // Detached before disposing so no further Done calls reach this handler.
                _animator.Done -= OnAnimationDone;
                _animator.Dispose();
            }
        }
    }
}
