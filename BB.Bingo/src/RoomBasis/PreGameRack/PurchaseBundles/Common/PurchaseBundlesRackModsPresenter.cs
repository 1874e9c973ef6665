/*
 * Turns the room's pre-game rack mod flags into two settings on the bundle rack view: a background
 * style and a set of mode ids that get promo labels. SetView must be called before SetRoomMods,
 * because SetRoomMods pushes both settings to _view straight away. The city events provider is
 * resolved once, at construction, for the session's city, and it is read only when the
 * feature-event flag is set. Dispose does nothing.
 */
using System;
using System.Linq;

using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common
{
    internal class PurchaseBundlesRackModsPresenter : IPurchaseBundlesRackModsPresenter
    {
        private readonly ICityEventsProvider _cityEventsProvider;

        private IPurchaseBundleRackView _view;
        private PreGameRackModFlags _roomMods;

        public PurchaseBundlesRackModsPresenter(Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoSession bingoSession)
        {
            // The factory is called once here with the current city id, so this presenter stays
            // bound to that city's events for its whole lifetime.
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
        }

        public void SetView(IPurchaseBundleRackView view) => _view = view;

        public void SetRoomMods(PreGameRackModFlags roomMods)
        {
            _roomMods = roomMods;

            UpdateBackgroundStyle();
            UpdatePromoLabels();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Free round is checked first and wins over a room event: flags with both active give
        /// FreeRound, and flags with neither give Default.
        /// </summary>
        private static BackgroundStyleType GetBackgroundStyle(PreGameRackModFlags roomMod)
        {
            if (roomMod.IsFreeRoundActive())
            {
                return BackgroundStyleType.FreeRound;
            }
            
            if (roomMod.IsRoomEventActive())
            {
                return BackgroundStyleType.Event;
            }

            return BackgroundStyleType.Default;
        }

        private void UpdatePromoLabels()
        {
            // When the feature event is inactive, an explicit empty array is sent, so the view is
            // always given a label set on every SetRoomMods call.
            if (_roomMods.IsRoomFeatureEventActive())
            {
                var events = _cityEventsProvider.GetModeSectionPromoEvents();
                _view.SetPromoLabels(events.Select(e => e.ModeId).ToArray());
            }
            else
            {
                _view.SetPromoLabels(new int[0]);
            }
        }

        private void UpdateBackgroundStyle()
        {
            SetBackgroundStyle(_roomMods);
        }

        private void SetBackgroundStyle(PreGameRackModFlags roomMod)
        {
            var style = GetBackgroundStyle(roomMod);
            _view.SetBackgroundStyle(style);
        }
    }
}
