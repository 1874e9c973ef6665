/*
 * Wraps the main fish scene; the constructor looks up its state components, texts and placeholders
 * by id and forwards the fish button's clicks to OnClicked. Most methods return actions that
 * switch a state component and wait for it, for a caller to sequence, while a few set a state at
 * once. The jump uses one of two states depending on tank size. The start-and-wait variant pads
 * its start with the delay given to SetDelayForFollowingAnimationsAfterFishJumpMs, so the delay
 * must be set before that pair is built.
 */
using System;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal class MainFishView : ContentView, IMainFishView
    {
        private readonly IControlComponentHolder _speechBubbleStates;
        private readonly IControlComponentHolder _mainFishStates;
        private readonly AbstractTextRendererNode _factText;
        private readonly IControlComponentHolder _giftRewardStates;
        private readonly ContainerNode _giftRewardIconPlaceholder;
        private readonly AbstractTextRendererNode _giftRewardAmountNode;
        /// <summary>
        /// Zero until set; at zero the jump start action gets no padding.
        /// </summary>
        private int _delayForFollowingAnimationsAfterFishJumpMs;

        /// <summary>
        /// Starts with an empty delegate, so the button handler can raise it without a null check.
        /// </summary>
        public event Action OnClicked = delegate { };

        public MainFishView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _speechBubbleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("speech_states");
            _mainFishStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
            _factText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_fact");
            CollectMilestoneRewardsViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collect_milestone_rewards_ph");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("fish_btn").Clicked += () => OnClicked();
            _giftRewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gift_reward_states");
            _giftRewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_icon_ph");
            _giftRewardAmountNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_reward_amount");
        }

        public ContainerNode CollectMilestoneRewardsViewPlaceholder { get; }

        public void SetDelayForFollowingAnimationsAfterFishJumpMs(int delay)
        {
            _delayForFollowingAnimationsAfterFishJumpMs = delay;
        }

        public AbstractAction GetShowFactAnimation(string factText)
        {
            // The fact text is set now, when the action is built, not when it plays.
            _factText.SetText(factText);
            return _speechBubbleStates.GetActionToChangeStateAndWait("show");
        }

        public void HideSpeechBubble()
        {
            _speechBubbleStates.ToState("default");
        }

        public AbstractAction GetSadAnimation()
        {
            return _mainFishStates.GetActionToChangeStateAndWait("sad");
        }

        public AbstractAction GetJumpAnimation(FishTankSize fishTankSize)
        {
            return _mainFishStates.GetActionToChangeStateAndWait(GetJumpState(fishTankSize));
        }

        public (AbstractAction, AbstractAction) GetJumpAnimationStartAndWaitSet(FishTankSize fishTankSize)
        {
            // (Action:{ StartingAction, EmptyInterval(for duration _delayForFollowingAnimationsAfterFishJumpMs milliseconds) -- in parallel}, AbstractAction)
            (AbstractAction startingAction, AbstractAction waitAction) = _mainFishStates.GetChangeStateAndWaitActions(GetJumpState(fishTankSize));

            // Running the empty interval alongside the state switch keeps the start action going
            // for at least the configured delay. With a 500 ms delay, whatever follows the start
            // waits 500 ms even if the switch is quicker.
            return (new Parallel(startingAction, new EmptyIntervalAction(_delayForFollowingAnimationsAfterFishJumpMs)), waitAction);
        }

        /// <summary>
        /// Uses the same size-to-state choice as the jump actions, so the duration matches what
        /// they play.
        /// </summary>
        public float GetJumpDuration(FishTankSize fishTankSize)
        {
            return _mainFishStates.FindStateDuration(GetJumpState(fishTankSize));
        }

        public AbstractAction GetGiftRewardAnimation(IContentView rewardIcon, string amount)
        {
            // The icon and amount are set when the action is built; the state change alone is
            // deferred to when the action runs.
            _giftRewardIconPlaceholder.AddWithScaling(rewardIcon, StretchMode.Uniform);
            _giftRewardAmountNode.SetText(amount);
            return _giftRewardStates.GetActionToChangeStateAndWait("play");
        }

        public AbstractAction GetGlowAnimation()
        {
            return _mainFishStates.GetActionToChangeStateAndWait("glow");
        }

        public void PlaySmallRoundSwimState()
        {
            _mainFishStates.ToState("small_around");
        }

        /// <summary>
        /// A Small tank uses jump_1 and every other size uses jump_2.
        /// </summary>
        private static string GetJumpState(FishTankSize fishTankSize)
        {
            return fishTankSize == FishTankSize.Small ? "jump_1" : "jump_2";
        }
    }
}
