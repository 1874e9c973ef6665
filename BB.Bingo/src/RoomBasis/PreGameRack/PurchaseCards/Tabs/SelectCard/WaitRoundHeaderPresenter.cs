/*
 * Sets the wait-round header on the shared view. Update writes a fixed "new round soon" text
 * unless the city has events or is a tournament city; in those cases the header is left unchanged.
 * SetView must be called before Update.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Features.CityEvents;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal class WaitRoundHeaderPresenter : IWaitRoundHeaderPresenter
    {
        private readonly IBingoSession _bingoSession;
        private readonly ICityEventsProvider _cityEventsProvider;
        private IPurchaseCardsView _view;

        public WaitRoundHeaderPresenter(Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoSession bingoSession)
        {
            _bingoSession = bingoSession;
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
        }

        public void SetView(IPurchaseCardsView view)
        {
            _view = view;
        }

        public void Update()
        {
            // Either condition alone skips the write, leaving the header set elsewhere in place.
            if (_cityEventsProvider.HasEvents || _bingoSession.City.Tournament)
                return;

            _view.SetHeaderText("A New Round Will Start Soon!");
        }
    }
}
