/*
 * Animates the credits display from one amount to another while playing the "anim" state of the
 * "credits_anim" node. Setup must be called before AnimateAsync, because it finds that node and
 * stores the component to update. AnimateAsync starts the state change at once. After the
 * configured delay on the node's frame pulse, it steps the shown amount linearly from the start
 * value to the end value over the configured duration. The returned task completes when both have
 * finished.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.EconomyChange
{
    internal class EconomyChangeCreditsAnimator : IEconomyChangeCreditsAnimator
    {
        private IControlComponentHolder _animationStates;
        private IChefCreditsComponent _chefCreditsComponent;

        public void Setup(ContainerNode containerNode, IChefCreditsComponent chefCreditsComponent)
        {
            _animationStates = containerNode.FindById<IControlComponentHolder>("credits_anim");
            _chefCreditsComponent = chefCreditsComponent;
        }

        public Task AnimateAsync(long from, long to, EconomyChangeCreditsAnimationConfig config,
            CancellationToken token)
        {
            var animator = new Animator(_animationStates.FramePulse);
            animator.LinearDiscreteInterpolation(config.CreditsIncreaseAnimationDurationMs, from, to,
                f => { _chefCreditsComponent.SetReward(f); });
            return Task.WhenAll(
                _animationStates.ToStateAsync("anim"),
                AnimateWithDelayAsync(animator, config.CreditsIncreaseAnimationDelayMs, token));
        }

        private async Task AnimateWithDelayAsync(Animator animator, int delay, CancellationToken token)
        {
            await MonosyneTimer.WaitSafeAsync(delay, _animationStates.FramePulse, token);
            // If the wait ended through cancellation, the count-up is skipped and the displayed
            // amount is left as it was.
            if (!token.IsCancellationRequested)
            {
                await animator.AnimateAsync();
            }
        }
    }
}
