/*
 * Reward wrapper view with a click event and an awaitable reveal animation.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal interface IRewardWrapperView : IContentView, IDisposableOwner, IDisposable
    {
        event Action Clicked;

        Task ShowRevealAnimationAsync();
    }
}
