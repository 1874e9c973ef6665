/*
 * Builds the events info view for a rack: when the module info provider reports it is not active,
 * an empty view bound to the game is returned; otherwise the UI factory creates the select-bundle
 * rack events info view.
 */
using BB.Features.Postcard.Badges.Views;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common
{
    internal class EventsInfoViewsFactory : IEventsInfoViewsFactory
    {
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public EventsInfoViewsFactory(Game game, IUiFactory uiFactory,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _game = game;
            _uiFactory = uiFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public IEventsInfoView Create()
        {
            // The provider is checked on each Create call, so the choice follows its state at that
            // moment.
            if (!_bffModuleInfoProvider.IsActive)
                return new EventsInfoViewEmpty(_game);

            var eventsInfoView =
                _uiFactory.Create<ISelectBundleRackEventsInfoView>(true);
            return
                eventsInfoView;
        }
    }
}
