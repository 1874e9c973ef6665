/*
 * Handles a city link action by checking the id against static data, mapping it, and dispatching a
 * LoadCityAsyncEvent up through the controller. The result interrupts the parent popup and exposes
 * the event's completion as the work to await. An unknown id returns a not-handled result with an
 * error context rather than throwing.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.City.Events;
using BB.Features.City.GameLinks.Models;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.GameLinks.Models;

using BB.Features.Communication.StaticData;

namespace BB.Features.City.GameLinks
{
    internal class CityGameLinkNavigator : GameLinkNavigatorBase<CityLinkActionData>
    {
        private readonly ICityMapper _cityMapper;
        private readonly IStaticDataRepository _staticDataRepository;

        public CityGameLinkNavigator(ICityMapper cityMapper,IStaticDataRepository staticDataRepository)
        {
            _cityMapper = cityMapper;
            _staticDataRepository = staticDataRepository;
        }

        protected override LinkActionHandlingResult Navigate(string link, CityLinkActionData cityLinkActionData, GameLinkContext gameLinkContext, CancellationToken token)
        {
            int cityId = cityLinkActionData.CityId;

            // The existence check uses the incoming id, before any mapping.
            if (!_staticDataRepository.City.ContainsKey(cityId))
            {
                return LinkActionHandlingResult.NotHandledResultWithError(new LinkActionErrorContext($"CityId: '{cityId}' does NOT exists."));
            }

            // Only an id that passed the check is mapped, and the mapped value is the one that
            // gets loaded.
            int mappedCityId = _cityMapper.MapIncomingId(cityId);
            var loadCityEvent = new LoadCityAsyncEvent(mappedCityId);
            gameLinkContext.Controller.DispatchBubblingEvent(loadCityEvent);

            // The event is already dispatched at this point; the lambda only delays waiting for
            // its result until the caller invokes it.
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () => loadCityEvent.WaitForResultAsync());
        }
    }
}
