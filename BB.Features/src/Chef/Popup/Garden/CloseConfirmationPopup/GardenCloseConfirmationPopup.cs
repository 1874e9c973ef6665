/*
 * Shows a popup that completes with a bool: false from the close button or the back button, true
 * from the confirmation button. Showing and hiding move the "popup_states" holder to its "show"
 * and "hide" states.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.CloseConfirmationPopup
{
    internal class GardenCloseConfirmationPopup : Popup<bool>, IGardenCloseConfirmationPopup
    {
        private readonly IControlComponentHolder _states;

        public GardenCloseConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            AbstractButtonNode backButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            HandleCloseButton(backButtonNode, false);
            
            AbstractButtonNode confirmationButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            HandleCloseButton(confirmationButtonNode, true);
        }

        public Task ShowAsync() => _states.ToStateAsync("show");
        public Task HideAsync() => _states.ToStateAsync("hide");
        
        /// <summary>
        /// Back behaves like the close button, closing with false, and then reports
        /// CancelResult.Cancelled.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(false);
            return CancelResult.Cancelled;
        }
    }
}
