/*
 * Shows an integer that counts up over time. An update to a higher value animates through the
 * values in between, while SetValue, or an update to an equal or lower value, changes the text at
 * once.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Threading.Tasks;

    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    using Core.Utils;

    using Monosyne;
    using Monosyne.Scene.V3;

    internal class IncrementingAmountWidget : PlainAmountWidget
    {
        private const int DefaultIncrementDuration = 1000;

        private readonly int _incrementDuration;
        private readonly Animator _animator;

        private int _currentValue;

        /// <summary>
        /// Bumped by each SetValue. An animation callback writes only while the generation it
        /// captured is still current, so a direct set stops an older count-up from overwriting it.
        /// </summary>
        private int _valueGeneration;

        public IncrementingAmountWidget(
            AbstractTextRendererNode[] texts,
            IFramePulse pulse,
            int incrementDuration = DefaultIncrementDuration)
            : base(texts)
        {
            _currentValue = 0;
            _incrementDuration = incrementDuration;
            _animator = new Animator(pulse);
        }

        public override void SetValue(int value)
        {
            _valueGeneration++;
            _currentValue = value;
            SetValueInternal(value);
        }

        public override Task UpdateValueAsync(int value)
        {
            // The widget never counts down: with current 300 and target 100, the text jumps
            // straight to 100.
            if (_currentValue >= value)
            {
                SetValue(value);
                return TaskUtils.CompletedTask;;
            }

            var generation = _valueGeneration;
            // For example, from 100 to 300 with the default duration of 1000, the text steps
            // through the values between 100 and 300 over that duration.
            _animator.LinearDiscreteInterpolation(_incrementDuration, _currentValue, value, v =>
            {
                if (generation == _valueGeneration)
                {
                    SetValueInternal(v);
                }
            });
            // The target is recorded before the animation ends, so the next update starts from 300
            // rather than from the last frame shown.
            _currentValue = value;

            return _animator.AnimateAsync();
        }

        private void SetValueInternal(int value)
        {
            // Calls the base method directly so that animation frames do not bump the generation
            // and cancel themselves.
            base.SetValue(value);
        }

        public override void Dispose()
        {
            _animator.Dispose();
            base.Dispose();
        }
    }
}
