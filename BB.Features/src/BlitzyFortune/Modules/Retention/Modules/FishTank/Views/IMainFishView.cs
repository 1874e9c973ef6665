/*
 * A main fish view that raises OnClicked and exposes a container for milestone rewards content.
 * Most behaviour comes back as actions: fact speech bubble, sad, jump for a tank size, gift reward
 * with icon and amount, and glow. The jump is also available as a start and waitSet pair, with a
 * duration query for each tank size. Hiding the speech bubble, setting the delay after the jump
 * and the small round swim state act at once.
 */
using System;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal interface IMainFishView : IContentView
    {
        event Action OnClicked;

        ContainerNode CollectMilestoneRewardsViewPlaceholder { get; }

        void SetDelayForFollowingAnimationsAfterFishJumpMs(
            int delay);

        AbstractAction GetShowFactAnimation(
            string factText);

        void HideSpeechBubble();

        AbstractAction GetSadAnimation();

        AbstractAction GetJumpAnimation(
            FishTankSize fishTankSize);

        (AbstractAction start, AbstractAction waitSet) GetJumpAnimationStartAndWaitSet(
            FishTankSize fishTankSize);

        float GetJumpDuration(
            FishTankSize fishTankSize);

        AbstractAction GetGiftRewardAnimation(
            IContentView rewardIcon,
            string amount);

        AbstractAction GetGlowAnimation();

        void PlaySmallRoundSwimState();
    }
}
