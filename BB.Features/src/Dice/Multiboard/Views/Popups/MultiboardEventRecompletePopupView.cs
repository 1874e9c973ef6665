/*
 * Wraps the event-recomplete popup, a plain Popup<Unit> with an OK button and a "recomplete" state
 * holder. The OK button is registered as the close button. It gets an Enter-key handler only when
 * keyboardSettings.HandleEnterKey is true.
 */
using BB.Assets;
using BB.Features.Dice.Common.Views;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    internal class MultiboardEventRecompletePopupView : Popup<Unit>, IMultiboardEventRecompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public MultiboardEventRecompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("recomplete");

            var closeButton = rootNode.FindById<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("button_ok");
            HandleCloseButton(closeButton);
            closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public Task HideAsync()
        {
            // Returns the "hide" state change as a task for the caller to await.
            return _popupStates.ToStateAsync("hide");
        }
    }
}
