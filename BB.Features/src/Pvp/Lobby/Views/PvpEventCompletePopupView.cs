/*
 * Popup shown when an event is completed: it exposes the reward component found under
 * "round_rewards_cont" and uses the collect button as its close button. ShowAsync and HideAsync
 * play the "show" and "hide" states of the popup's state holder, and each returned task finishes
 * when its state change does.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Pvp.Core.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpEventCompletePopupView : Popup<Unit>, IPvpEventCompletePopupView
    {
        public IRewardsComponent RewardsComponent { get; }

        private readonly IControlComponentHolder _popupStates;

        public PvpEventCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("round_rewards_cont");
            // Closing carries no data, so the result is Unit.Nothing; the back button is ignored
            // just below, which leaves the collect button as the close path set up here.
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"), Unit.Nothing);

            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
