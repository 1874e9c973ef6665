/*
 * Minimal popup for an event that has been completed again: it has no reward content, only an OK
 * button wired as its close button. ShowAsync and HideAsync drive the "show" and "hide" states of
 * "popup_states" and return tasks that follow those state changes.
 */
using BB.Assets;
using BB.Features.Pvp.Core.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Instant;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpEventRecompletePopupView : PopupViewBase<Unit>, IPvpEventRecompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public PvpEventRecompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            // Closing returns Unit.Nothing because the popup produces no result value.
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"), Unit.Nothing);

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
