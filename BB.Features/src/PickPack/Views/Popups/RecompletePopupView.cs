/*
 * Wraps the recomplete popup, which returns no result (Unit) and can be hidden through
 * IHidablePopup. The play button closes the popup. The back button is ignored until the play
 * button raises its appeared event, which turns back handling on. HideAsync moves the recomplete
 * state holder to hide and returns that transition's task.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.PickPack.Communication;
using BB.Features.Utils.Showing.Views;
using Ioc;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views.Popups
{
    internal class RecompletePopupView : PopupViewBase<Unit>, IRecompletePopupView, IHidablePopup
    {
        private readonly IControlComponentHolder _popupStates;

        public RecompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("recomplete");

            var playButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("play_btn");

            HandleCloseButton(playButton);

            IgnoreBackButton();

            playButton.AddEventHandler("appeared", e =>
            {
                HandleBackButton();
            });
        }

        /// <summary>
        /// Hiding goes through the state holder, so the caller can await the hide animation
        /// finishing.
        /// </summary>
        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
