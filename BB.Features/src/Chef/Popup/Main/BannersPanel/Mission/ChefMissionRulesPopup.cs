/*
 * Rules popup for the chef mission, shown and hidden by playing the "show" and "hide" states of
 * its popup_states node and returning those transitions as tasks.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal class ChefMissionRulesPopup : Popup<Unit>, IChefMissionRulesPopup, IShowablePopup, IHidablePopup
    {
        private readonly IControlComponentHolder _popupStates;

        public ChefMissionRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            AbstractButtonNode okButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            
            // The single button closes the popup, and the Enter key is mapped to it only when the
            // keyboard settings ask for it.
            HandleCloseButton(okButton);
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// The returned task follows the "show" state transition, so callers can await the end of
        /// it.
        /// </summary>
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
