/*
 * Fills the select-cards tab's header, subheader, bottom text, background style and badge button
 * from the room's mod flags. SetView must be called before SetRoomMods, which stores the flags and
 * recomputes everything in one pass. Nothing is refreshed afterwards unless SetRoomMods is called
 * again. Header and subheader each pick one text from a fixed priority order of flags, and the
 * bottom text appears only for an active free round. The latest boost received through the
 * BoostBadgeShowed subscription, which is added in the constructor and removed in Dispose,
 * supplies the boost subheader.
 */
using System;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Features.Boosts.Models;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityEvents;
using BB.Features.CityFreeRounds;
using BB.Features.Communication.StaticData;
using BB.Features.DailyTournaments;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal class RoomModsPresenter : IRoomModsPresenter
    {
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly IBingoSession _bingoSession;
        private readonly ICityDataRepository _cityDataRepository;
        private readonly ITournamentCounter _tournamentCounter;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly BingoEventAggregator _eventAggregator;

        private IPurchaseCardsView _view;
        /// <summary>
        /// Holds the flags from the last SetRoomMods call and is read by every text and style
        /// helper.
        /// </summary>
        private PreGameRackModFlags _roomMods;
        /// <summary>
        /// Holds the most recent boost from the event and stays null until one arrives. Storing it
        /// does not refresh any text on its own.
        /// </summary>
        private BoostModel _currentBoost;

        public RoomModsPresenter(Func<int, ICityEventsProvider> cityEventsProviderFactory,
            IBingoSession bingoSession, ICityDataRepository cityDataRepository,
            ITournamentCounter tournamentCounter, FreeRoundRewardFacade freeRoundRewardFacade,
            BingoEventAggregator eventAggregator)
        {
            // The events provider is bound to the session city's id at construction.
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
            _bingoSession = bingoSession;
            _cityDataRepository = cityDataRepository;
            _tournamentCounter = tournamentCounter;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _eventAggregator = eventAggregator;

            _eventAggregator.Room.BoostBadgeShowed.Subscribe(OnBoostBadgeShowed);
        }

        public void SetView(IPurchaseCardsView view)
        {
            _view = view;
        }

        public void SetRoomMods(PreGameRackModFlags roomMods)
        {
            _roomMods = roomMods;
            UpdateBackgroundStyle();
            UpdateLabelsTexts();
            // The badge button is enabled only while a mega event is active.
            _view.BadgeButton.Disabled = !roomMods.IsMegaEventActive();
        }

        public void Dispose()
        {
            _eventAggregator.Room.BoostBadgeShowed.Unsubscribe(OnBoostBadgeShowed);
        }

        private void OnBoostBadgeShowed(BoostModel model)
        {
            _currentBoost = model;
        }

        private void UpdateLabelsTexts()
        {
            SetHeaderText(_roomMods);
            SetSubHeaderText(_roomMods);
            SetBottomText(_roomMods);
        }

        private void UpdateBackgroundStyle()
        {
            SetBackgroundStyle(_roomMods);
        }

        private void SetBackgroundStyle(PreGameRackModFlags roomMod)
        {
            // Only the room feature event flag changes the background; all other flags keep the
            // Default style.
            BackgroundStyleType bgStyle = roomMod.IsRoomFeatureEventActive()
                ? BackgroundStyleType.FeatureEvent
                : BackgroundStyleType.Default;
            _view.SetBackgroundStyle(bgStyle);
        }

        private void SetHeaderText(PreGameRackModFlags roomMod)
        {
            string headerText = GetHeaderText(roomMod);
            // Tournament cities use the tournament header form, which adds the number of rounds
            // still available in this session.
            if (_bingoSession.City.Tournament)
            {
                int tournamentsRemains = _tournamentCounter.GetRoundsAvailableInCurrentSession();
                _view.SetTournamentHeaderText(headerText, tournamentsRemains);
            }
            else
            {
                _view.SetHeaderText(headerText);
            }
        }

        private void SetBottomText(PreGameRackModFlags roomMod)
        {
            var bottomText = GetBottomText(roomMod);
            _view.SetBottomText(bottomText);
        }

        private string GetBottomText(PreGameRackModFlags roomMod)
        {
            var bottomText = string.Empty;
            // Both conditions must hold: the free round flag alone, without a stored reward for
            // this city, leaves the bottom text empty.
            if (roomMod.IsFreeRoundActive() && _freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out var freeRoundRewardModel))
            {
                var expirationTime = TimeFormatter.ToMajorAndMinorDescriptionString(GetTimeRemaining(freeRoundRewardModel.Options.DateExpiration));
                bottomText = string.Format("Free Round Expires in: {0}", expirationTime);
            }

            return bottomText;
        }

        private string GetHeaderText(PreGameRackModFlags roomMod)
        {
            string headerText;
            // Priority order: tournament city, then mega event, then room feature event, then free
            // round, then the default prompt. Only the first match counts.
            if (_bingoSession.City.Tournament)
            {
                headerText = "Rounds Remaining Today:";
            }
            else if (roomMod.IsMegaEventActive())
            {
                headerText = "MEGA EVENT!";
            }
            else if (roomMod.IsRoomFeatureEventActive())
            {
                // First() throws on an empty sequence, so this branch relies on the feature-event
                // flag coming with at least one active non-silent event.
                var nonSilentEvent = _cityEventsProvider.GetActiveNonSilentEvents().First();
                // A null or empty title falls back to the generic text.
                headerText = !string.IsNullOrEmpty(nonSilentEvent.Title) ? nonSilentEvent.Title : "Room Event!";
            }
            else if (roomMod.IsFreeRoundActive())
            {
                headerText = "Play with up to 4 FREE Cards!";
            }
            else
            {
                headerText = "Select Number Of Cards";
            }

            return headerText;
        }

        private void SetSubHeaderText(PreGameRackModFlags roomMod)
        {
            string subHeaderText = GetSubheaderText(roomMod);
            _view.SetSubHeaderText(subHeaderText);
        }

        private string GetSubheaderText(PreGameRackModFlags roomMod)
        {
            string subHeaderText;

            // Subheader priority differs from the header's: feature event, then free round, then
            // boost, then sale, then default. Tournament and mega event flags are not consulted
            // here.
            if (roomMod.IsRoomFeatureEventActive())
            {
                subHeaderText = GetRoomEventsSubheaderText();
            }
            else if (roomMod.IsFreeRoundActive())
            {
                subHeaderText = LanguageManager.GetText(503);
            }
            else if (roomMod.IsBoostActive())
            {
                subHeaderText = GetBoostSubheaderText();
            }
            else if (roomMod.IsSaleActive())
            {
                subHeaderText = GetSaleSubheaderText();
            }
            else
            {
                subHeaderText = LanguageManager.GetText(502);
            }

            return subHeaderText;
        }

        private string GetSaleSubheaderText()
        {
            var saleSubHeaderText = string.Empty;
            // Returns an empty string when the city has no stored data or its cards sale is not
            // available.
            if (_cityDataRepository.TryGet(_bingoSession.City.Id, out CityDataModel model) && model.CardsSaleAvailable)
            {
                CityCardsSaleModel cardsSale = model.CardsSale;
                string timeRemaining = TimeFormatter.ToShortDescriptionString(GetTimeRemaining(cardsSale.DateEnd));
                // For example, a sale header of "Big Sale" produces "Big Sale Time Left " followed
                // by the formatted remaining time.
                saleSubHeaderText = string.Format("{0} Time Left {1}", cardsSale.Header, timeRemaining);
            }

            return saleSubHeaderText;
        }

        private string GetBoostSubheaderText()
        {
            // With no boost seen yet, an active boost flag still yields an empty subheader.
            if (_currentBoost == null)
                return string.Empty;

            string boostName;
            switch (_currentBoost.Type)
            {
                case BoostType.DaubAlert:
                    boostName = "Daub Alert";
                    break;
                case BoostType.MoreXp:
                    boostName = "More Xp";
                    break;
                // Boost types other than these two yield an empty subheader.
                default:
                    return string.Empty;
            }

            // Infinite boosts omit the remaining time.
            if (_currentBoost.Infinite)
                return string.Format("{0} Boost Active", boostName);

            var timeRemaining = TimeFormatter.ToShortDescriptionString(_currentBoost.Remaining);
            return string.Format("{0} Boost Active for {1}", boostName, timeRemaining);
        }

        private string GetRoomEventsSubheaderText()
        {
            var expirationTime = GetTimeRemaining(_cityEventsProvider.GetMinExpirationTime());
            // GetTimeRemaining never returns a negative value, so this branch fires exactly when
            // the minimum expiration is now or already past.
            if (expirationTime <= 0)
            {
                return "Last Chance!";
            }

            return string.Format("{0} Left!",
                TimeFormatter.ToShortDescriptionString(expirationTime, "{0:00}"));
        }

        /// <summary>
        /// The result is clamped at zero: an expiration of 1000 with a current timestamp of 1200
        /// gives 0 rather than -200.
        /// </summary>
        private static long GetTimeRemaining(long dateExpiration)
        {
            return Math.Max(dateExpiration - Time.UnixTimestamp, 0);
        }
    }
}
