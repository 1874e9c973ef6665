/*
 * Shows a jackpot amount as comma-separated text, either at once or counted step by step over a
 * duration. _amount holds the value last shown, so each animation starts from what is on screen.
 * Only one animator exists at a time, and each new animation replaces the previous one.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveJackpotView : UnifiedProgressiveWidgetView, IUnifiedProgressiveJackpotView
    {
        private readonly AbstractTextRendererNode _text;
        private readonly IFramePulse _pulse;

        /// <summary>
        /// Updated by every SetAmount call, including each animation step, since SetAmount is the
        /// interpolation callback.
        /// </summary>
        private int _amount;
        private Animator _amountAnimator;

        public UnifiedProgressiveJackpotView(ContainerNode content)
            : base(content)
        {
            _text = content.FindById<AbstractTextRendererNode>("tf_jackpot");
            _pulse = content.GetFramePulse();
        }

        public void SetAmount(int amount)
        {
            _text.ChangeText(TypeExtensions.ToCommaSeparatedString(amount));
            // Stored after the text changes, so _amount always matches the displayed amount.
            _amount = amount;
        }

        /// <summary>
        /// Discrete interpolation steps through whole amounts; any earlier animation is replaced
        /// and the new one starts from the amount last shown.
        /// </summary>
        public Task AnimateAmountAsync(int amount, int duration)
        {
            // The old animator is stopped and disposed before the new one starts, so no earlier
            // animation keeps writing amounts.
            _amountAnimator?.Stop();
            _amountAnimator?.Dispose();

            _amountAnimator = new Animator(_pulse);
            _amountAnimator.LinearDiscreteInterpolation(duration, _amount, amount, SetAmount);
            return _amountAnimator.AnimateAsync();
        }

        public override void Dispose()
        {
            // Null when no animation has ever run, hence the null-tolerant dispose.
            _amountAnimator.DisposeIfNotNull();
            base.Dispose();
        }
    }
}
