/*
 * Sound view that plays the show-rewards, jackpot-reward and hide-rewards sounds, and owns
 * disposables.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    internal interface IPickCrabSoundsView : IContentView, IDisposableOwner
    {
        void PlayShowRewardsSound();

        void PlayShowJackpotRewardSound();

        void PlayHideRewardsSound();
    }
}
