/*
 * Win view placed into the scene's popup container as a UiControl, not shown through Popup. It
 * exposes a rewards component and drives its "popup" state holder through mode, win, hide and
 * unlock states. The last three return awaitable tasks.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerWinPopupView : UiControl, IWomenSoccerWinPopupView
    {
        private readonly IControlComponentHolder _stateHolder;

        public WomenSoccerWinPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _stateHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states").VerifyElementNotNull("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetMode(int modeIndex)
        {
            // Uses ToStateSafe where the other calls use ToStateAsync; modeIndex 0, for example,
            // selects "mode_0".
            _stateHolder.ToStateSafe(string.Format("mode_{0}", modeIndex));
        }

        public Task ShowWinAnimationAsync(CancellationToken token)
        {
            // The token is passed on, so the caller can cancel the win animation.
            return _stateHolder.ToStateAsync("win_anim", token);
        }

        public Task HideWinAnimationAsync(CancellationToken token)
        {
            return _stateHolder.ToStateAsync("win_hide");
        }

        public Task ShowUnlockAnimationAsync(CancellationToken token)
        {
            // The token is passed on here as well, so the unlock animation can be cancelled.
            return _stateHolder.ToStateAsync("unlock_anim", token);
        }
    }
}
