/*
 * Shows the popup that offers a move to the next city and reports what the user did. The popup and
 * the next city's title view are each loaded as resources. The title is attached to the popup
 * through the view factory flow's sub item. After the popup returns, an impression is sent,
 * followed by a click or close event depending on the result. The popup's result is passed back,
 * except when the popup or the token was cancelled, in which case an empty result comes back.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Analytics;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.MapMilestones;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup
{
    [UsedImplicitly]
    internal class ShowToNextCityPopupCommand : IShowToNextCityPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IToNextCityPopupAnalytics _analytics;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ShowingBehaviorFactory _showingBehaviorFactory;
        private readonly IMapMilestoneResourcesPathResolver _pathResolver;

        public ShowToNextCityPopupCommand(IShowPopupCommand showPopupCommand, 
                                          IToNextCityPopupAnalytics analytics, 
                                          ICreateResourceCommand createResourceCommand,
                                          ShowingBehaviorFactory showingBehaviorFactory,
                                          IMapMilestoneResourcesPathResolver pathResolver)
        {
            _showPopupCommand = showPopupCommand;
            _analytics = analytics;
            _createResourceCommand = createResourceCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _pathResolver = pathResolver;
        }

        public async Task<IOperationResult<ToNextCityPopupResult>> ExecuteAsync(int nextCityId, IViewContext viewContext, CancellationToken token)
        {
            // The popup is shown as an overlay with the bottom bar visible, using the options set
            // in the showing behavior below.
            var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IStarsToNextCityPopup, ToNextCityPopupResult>
            (
                new ViewFactoryFlow<IStarsToNextCityPopup>(() => CreatePopupAsync(token), token, "Create to next city popup")
                   .WithSubItem
                   (
                        () => CreateCityTitleViewAsync(nextCityId, token),
                        (view, title) => view.AddCityTitle(title)
                   ),
                viewContext,
                token,
                _showingBehaviorFactory.Setup(b =>
                {
                    b.ShowOptions = ShowingBehaviorOptions.Overlay | ShowingBehaviorOptions.ShowBottomBar | ShowingBehaviorOptions.AllowControllerInput | ShowingBehaviorOptions.LogBack;
                    b.HideOptions = ShowingBehaviorOptions.IgnoreBack;
                }).Create()
            );

            // A cancelled popup returns an empty result without sending any analytics.
            if (popupResult.IsCancelled)
            {
                return new OperationResult<ToNextCityPopupResult>();
            }

            _analytics.SendGoToNextCityPopupImpression();

            // If the token is cancelled after the popup closed, the impression has already been
            // sent, but no click or close follows and the result is empty.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<ToNextCityPopupResult>();
            }

            // Any result other than ToNextCity counts as a close.
            if (popupResult.Result == ToNextCityPopupResult.ToNextCity)
            {
                _analytics.SendGoToNextCityPopupClick();
            }
            else
            {
                _analytics.SendGoToNextCityPopupClose();
            }

            return new OperationResult<ToNextCityPopupResult>(popupResult.Result);
        }

        private Task<IOperationResult<ICityTitleView>> CreateCityTitleViewAsync(int cityId, CancellationToken token)
        {
            // The title resource path comes from the map milestone path resolver for the given
            // city id.
            return _createResourceCommand.ExecuteAsync<ICityTitleView>(_pathResolver.GetBingoCityTitlePath(cityId), DownloadSettings.Default, token).AsInterfaceAsync();
        }

        private Task<IOperationResult<IStarsToNextCityPopup>> CreatePopupAsync(CancellationToken token)
        {
            // The popup scene comes from one fixed resource path, independent of the city.
            return _createResourceCommand.ExecuteAsync<IStarsToNextCityPopup>(@"dynamic/features/popups/bcs_to_next_city/scene.object", DownloadSettings.Default, token).AsInterfaceAsync();
        }
    }
}
