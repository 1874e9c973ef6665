/*
 * Sound view that finds three sound player nodes, one each under "reveal_rewards",
 * "jackpot_reward_show" and "hide_rewards". It plays them through SoundUtils, with this view's
 * Content as the context. The popup view parents it under its own content and calls the reveal and
 * hide sounds from its animation sequences.
 */
namespace BB.Features.PickCrab.Game.Resources.Views
{
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using Utils;
    using BB.Assets;

    internal class PickCrabSoundsView : UiControl, IPickCrabSoundsView
    {
        private readonly SoundPlayerNode _revealRewardsSound;
        private readonly SoundPlayerNode _jackpotRewardsSound;
        private readonly SoundPlayerNode _hideRewardsSound;

        public PickCrabSoundsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Each of the three ids must contain at least one SoundPlayerNode. Only the first one
            // found is kept.
            _revealRewardsSound = rootNode
                .FindByIdAndVerify<AbstractNode>("reveal_rewards")
                .FindByType<SoundPlayerNode>()[0];
            _jackpotRewardsSound = rootNode
                .FindByIdAndVerify<AbstractNode>("jackpot_reward_show")
                .FindByType<SoundPlayerNode>()[0];
            _hideRewardsSound = rootNode
                .FindByIdAndVerify<AbstractNode>("hide_rewards")
                .FindByType<SoundPlayerNode>()[0];
        }

        public void PlayShowRewardsSound()
        {
            // Called from the popup's reveal actions whenever rewards open, both in bulk and for a
            // single crab.
            SoundUtils.PlaySound(Content, _revealRewardsSound);
        }

        public void PlayShowJackpotRewardSound()
        {
            SoundUtils.PlaySound(Content, _jackpotRewardsSound);
        }

        public void PlayHideRewardsSound()
        {
            SoundUtils.PlaySound(Content, _hideRewardsSound);
        }
    }
}
