/*
 * Shows a menu dish's credit reward and animates its change from an old amount to a new one. Every
 * "tf_credits_economy_change" text node shows the same comma-separated amount, and a state chosen
 * by digit count fits the layout. The change animation runs a counting text interpolation
 * alongside a state animation on the same holder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal class ChefMainMenuDishEconomyChangeRewardComponent : IChefMainMenuDishEconomyChangeRewardComponent
    {
        private readonly List<AbstractTextRendererNode> _creditTextNodes;
        private readonly AbstractTextRendererNode _originalTextNode;
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _numStates;
        private readonly IControlComponentHolder _staticStates;

        public ChefMainMenuDishEconomyChangeRewardComponent(ContainerNode rootNode)
        {
            _creditTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("tf_credits_economy_change");
            _originalTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_credits_reward_old");
            _animationStates = rootNode.FindById<IControlComponentHolder>("benefit_anim");
            _numStates = rootNode.FindById<IControlComponentHolder>("economy_reward_num");
            _staticStates = rootNode.FindById<IControlComponentHolder>("reward_container");
        }

        public void SetData(long creditsAmount)
        {
            var creditsAmountString = creditsAmount.ToCommaSeparatedString();
            _creditTextNodes.ForEach(n => n.ChangeText(creditsAmountString));
            // The state name comes from the raw digit count: 12500 shows "12,500" and selects
            // "num_5".
            _numStates.ToState($"num_{creditsAmount.ToString().Length}");
        }

        public Task AnimateEconomyChangeAsync(
            long from,
            long to,
            EconomyChangeCreditsAnimationConfig config,
            CancellationToken token)
        {
            var animator = new Animator(_animationStates.FramePulse);
            // Steps the amount from the from value to the to value over the configured duration,
            // writing each value to all credit nodes and the old-amount node, driven by the
            // holder's frame pulse.
            animator.LinearDiscreteInterpolation(config.CreditsIncreaseAnimationDurationMs, from, to, f =>
            {
                var rewardText = f.ToCommaSeparatedString();
                _creditTextNodes.ForEach(n => n.ChangeText(rewardText));
                _originalTextNode.ChangeText(rewardText);
            });

            // Completes once both the delayed count and the state animation have finished.
            return Task.WhenAll(
                AnimateCreditsAsync(animator, config.CreditsIncreaseAnimationDelayMs, token),
                PlayEconomyAnimationAsync(token));
        }

        public void ToAnimationMode()
        {
            _staticStates.ToState("hide");
            _animationStates.ToState("economy_static");
        }

        private async Task AnimateCreditsAsync(Animator animator, int delay, CancellationToken token)
        {
            // The count starts after the configured delay. If the token is cancelled during the
            // wait, the count is skipped and the text keeps its current value.
            await MonosyneTimer.WaitSafeAsync(delay, _animationStates.FramePulse, token);

            if (!token.IsCancellationRequested)
            {
                await animator.AnimateAsync();
            }
        }

        private Task PlayEconomyAnimationAsync(CancellationToken token)
        {
            _animationStates.ToState("economy_anim");

            // Plays "economy_anim" and waits until the holder changes to "default", giving up
            // early when the token is cancelled.
            return _animationStates.WaitForStateAsync("default", WaitForStateCondition.StateChanged)
                .WithFastCancellationSafe(token);
        }
    }
}
