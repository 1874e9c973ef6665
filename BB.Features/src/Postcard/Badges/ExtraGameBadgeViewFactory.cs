/*
 * Builds the extra-game badge view for a city. Slots cities get a high-roller badge and any other
 * city type gets a bonus badge.
 */
using System;
using BB.Assets;
using BB.Features.Badges.Views;
using BB.Features.City;
using BB.Features.City.Models;

namespace BB.Features.Postcard.Badges
{
    public class ExtraGameBadgeViewFactory : IExtraGameBadgeViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public ExtraGameBadgeViewFactory(IUiFactory uiFactory, Func<int, ICityFacade> cityFacadeFactory)
        {
            _uiFactory = uiFactory;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public IExtraGameBadgeView Create(int cityId)
        {
            ICityFacade cityFacade = _cityFacadeFactory(cityId);
            IExtraGameBadgeView badge;
            if (cityFacade.City.Type == CityType.Slots)
            {
                badge = _uiFactory.Create<IHighRollerBadgeView>(true);
            }
            else
            {
                badge = _uiFactory.Create<IBonusBadgeView>(true);
            }

            // Runs after either branch, so the view's Locked always matches the facade, including
            // false for an unlocked city.
            badge.Locked = cityFacade.Locked;

            return badge;
        }
    }
}
