/*
 * Tutorial popup that closes with Unit.Nothing from its "btn" button and ignores the back button.
 * Showing and hiding are awaited transitions of "popup_states" into its "show" and "hide" states.
 */
using BB.Assets;
using BB.Features.Utils.Showing;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.WindowsPhone.Scene.Components;
using System.Threading.Tasks;

namespace BB.Features.CollectionPass.TutorialPopup.Popup
{
    public class CollectionPassTutorialPopup : Popup<Unit>, ICollectionPassTutorialPopup, IShowablePopup, IHidablePopup
    {
        private readonly IControlComponentHolder _popupStates;

        public CollectionPassTutorialPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            var closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            HandleCloseButton(closeButton, Unit.Nothing);
            // With the back button ignored, the close button is the only way out of the popup set
            // up here.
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
