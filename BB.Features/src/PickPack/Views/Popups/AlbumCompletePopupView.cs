/*
 * Wraps the album-complete popup layout. The constructor finds the event_complete state holder,
 * builds a rewards component from a placeholder and makes the collect button close the popup.
 * Back-button handling starts out ignored and is only turned on once the collect button raises its
 * appeared event. HideAsync plays the hide state and finishes when that transition's task
 * finishes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views.Popups
{
    internal class AlbumCompletePopupView : ShareablePopupView, IAlbumCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public AlbumCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("event_complete");

            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");

            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");

            HandleCloseButton(collectButton);

            IgnoreBackButton();

            // Until this handler runs, the back button cannot dismiss the popup, so it stays
            // blocked while the collect button is still appearing.
            collectButton.AddEventHandler("appeared", e =>
            {
                HandleBackButton();
            });
        }

        public IRewardsComponent RewardsComponent { get; }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
