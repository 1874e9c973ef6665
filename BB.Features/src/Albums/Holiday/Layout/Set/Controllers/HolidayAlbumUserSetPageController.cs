/*
 * Controls the page that shows one set of the user's own holiday album. Beyond the shared
 * user-page base, it adds an action bar controller as a child during initialization and writes the
 * set title whenever set data is applied. It also catches two button events. A rules click or a
 * magic wheel click reports the opened page to analytics, then completes the set page with a
 * result naming the rules or crafting page.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Common.Controllers;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Holiday.Layout.Set.Views;
using BB.Features.GiftCenter;
using BB.Features.ShareWithFriends;
using BB.Assets;
using BB.Features.Albums.Common;
using BB.Features.Views;

namespace BB.Features.Albums.Holiday.Layout.Set.Controllers
{
    internal class HolidayAlbumUserSetPageController :
        UserAlbumSetPageControllerBase<IHolidayAlbumUserSetPageView, IHolidayAlbumSetPageView>
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IUserAlbumAnalytics _albumAnalytics;

        public HolidayAlbumUserSetPageController(ISetViewModelFactory setViewModelFactory,
                                                 IStickerViewModelsFactory stickerViewModelsFactory,
                                                 IStickersTableFormatter stickersTableFormatter,
                                                 IAlbumResourcesPathResolver albumResourcesPathResolver,
                                                 IAlbumNavigationStateHolder albumNavigationStateHolder,
                                                 IOverlayFactory overlayFactory,
                                                 ICreateControllerCommand createControllerCommand,
                                                 IOpenGiftCenterCommand openGiftCenterCommand,
                                                 IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
                                                 IAlbumTextProvider albumTextProvider,
                                                 IAlbumFacade albumFacade,
                                                 AlbumSession albumSession,
                                                 IUserAlbumAnalytics albumAnalytics,
                                                 IUiFactory uiFactory,
                                                 ICreateSetControllerCommand createSetControllerCommand,
                                                 IStickerSetSynchonizer stickerSetSynchonizer,
                                                 AlbumSetPageParameters parameters)
            : base(setViewModelFactory,
                   stickerViewModelsFactory,
                   stickersTableFormatter,
                   albumResourcesPathResolver,
                   albumNavigationStateHolder,
                   overlayFactory,
                   createControllerCommand,
                   openGiftCenterCommand,
                   openShareWithFriendsPopupCommand,
                   albumTextProvider,
                   albumFacade,
                   albumSession,
                   albumAnalytics,
                   uiFactory,
                   createSetControllerCommand,
                   stickerSetSynchonizer,
                   parameters)
        {
            // Both dependencies also go to the base but are kept here for this class's own use:
            // the command adds the action bar child, and the analytics reports page opens.
            _createControllerCommand = createControllerCommand;
            _albumAnalytics = albumAnalytics;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Runs after base initialization and hands the view's action bar to a new action bar
            // controller, created and added through the command with this page passed in.
            var parameters = new ActionBarController.Parameters(View.ActionBar);

            _createControllerCommand.CreateAndAddController<ActionBarController, ActionBarController.Parameters>
                (this, parameters);
        }

        protected override void SetAlbumSetData(SetViewModel viewModel,
            AppearanceEffect effect)
        {
            // The title layout depends on the set's completion state, so it is rewritten with
            // every call, before the base applies the rest of the data.
            View.SetAlbumSetTitle(viewModel);
            base.SetAlbumSetData(viewModel, effect);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the event as handled here; any other event falls through to the
            // base handler.
            if (e is RulesButtonClickedEvent)
            {
                HandleRulesButtonClickedEvent();
                return true;
            }

            if (e is MagicWheelButtonClickedEvent)
            {
                HandleMagicWheelButtonClicked();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void HandleRulesButtonClickedEvent()
        {
            // Analytics is reported first, then the page completes with the result that leads to
            // the album rules.
            _albumAnalytics.ReportOpenPageClicked(AlbumPage.Rules);
            CompleteSet(GoToRulesControllerResult.GoToAlbumRules);
        }


        private void HandleMagicWheelButtonClicked()
        {
            // Same order as the rules case, with the crafting page and the default crafting
            // result.
            _albumAnalytics.ReportOpenPageClicked(AlbumPage.Crafting);
            CompleteSet(GoToCraftingControllerResult.Default);
        }
    }
}
