/*
 * Fills a tier popup's header, sub-header, button text and share-button visibility from the popup
 * parameters. Configure resolves the city facade for the city id and picks one of three modes,
 * then passes that mode to a separate static helper for each field, so every text decision
 * branches on the same mode value. The helpers only read their arguments; the popup is the only
 * object written.
 */
using System;
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Inventory.Popups.Tiers.Views;
using BB.Features.Models.Collections;

namespace BB.Features.Inventory.Popups.Tiers
{
    public class CityTierPopupConfigurator : ICityTierPopupConfigurator
    {
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly AuthenticatedSession _authenticatedSession;

        public CityTierPopupConfigurator(
            Func<int, ICityFacade> cityFacadeFactory,
            AuthenticatedSession authenticatedSession)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _authenticatedSession = authenticatedSession;
        }
        
        public void Configure(ICityTierPopup popup, CityTierPopupController.Parameters parameters)
        {
            var cityFacade = _cityFacadeFactory(parameters.CityId);
            // Null-conditional: a null ClaimedCollectionItems array, an empty one, or one whose
            // first element is null all give null here, which rules out ItemCollected mode.
            var firstClaimedCollectionItem = parameters.ClaimedCollectionItems?.FirstOrDefault();
            // Mode priority: a claimed item wins over everything; otherwise a tier in its
            // recomplete state gives GoldPlus, and any other tier gives NewTier.
            var mode = firstClaimedCollectionItem != null
                ? PopupMode.ItemCollected
                : parameters.CurrentTier.IsInRecompleteState()
                    ? PopupMode.GoldPlus
                    : PopupMode.NewTier;

            // The tier number is cast to CityTier, so string.Format prints the enum member's name,
            // or the bare number when no member has that value.
            popup.HeaderText = GetHeaderText(mode, (CityTier)parameters.CurrentTier.Number, firstClaimedCollectionItem);
            popup.SubHeaderText = GetSubHeaderText(mode, parameters.IsTierCollectionCollected, parameters.CurrentTier, cityFacade);
            popup.ButtonText = GetButtonText(mode,
                parameters.IsTierCollectionCollected,
                cityFacade.City.Tournament,
                parameters.IsUserAbleToPlayNowInCity);
            popup.IsShareButtonVisible = IsShareButtonVisible(mode, parameters.IsTierCollectionCollected, _authenticatedSession.SupportsSharing);
        }

        private static string GetHeaderText(PopupMode mode, CityTier collectionTier, CollectionItem firstClaimedCollectionItem)
        {
            switch (mode)
            {
                case PopupMode.ItemCollected:
                    // Only reached in ItemCollected mode, where Configure has already ensured this
                    // item is non-null.
                    var name = firstClaimedCollectionItem.Name;
                    return string.Format(Constants.CollectionItemsCollectedHeaderTextTemplate, name);
                case PopupMode.NewTier:
                    return string.Format(Constants.NextTierHeaderTextTemplate, collectionTier);
                case PopupMode.GoldPlus:
                    return Constants.NextTierHeaderTextContinue;
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// The bool here is the IsTierCollectionCollected parameter: true means the set is
        /// complete, which switches the sub-header from the "get the remaining items" text to a
        /// turn-in message.
        /// </summary>
        private static string GetSubHeaderText(PopupMode mode, bool isTierCollectionJustFirstlyCollected, ITier tier, ICityFacade cityFacade)
        {
            switch (mode)
            {
                case PopupMode.ItemCollected:
                    return isTierCollectionJustFirstlyCollected
                        ? GetLastItemCollectedMessage(tier, cityFacade)
                        : Constants.CollectionItemsCollectedSubHeaderText;
                case PopupMode.NewTier:
                    // Example: a tier with 12 collection items in a city named Harbor gives "You
                    // can now collect 12 new items in Harbor & win more prizes!".
                    return string.Format(Constants.NextTierSubheaderTextTemplate,
                        tier.CollectionItems.Count,
                        cityFacade.Name);
                case PopupMode.GoldPlus:
                    return Constants.NextTierSubheaderTextTemplateContinue;
                // Unreachable from Configure, which only produces the three listed modes.
                default:
                    return null;
            }
        }

        private static string GetLastItemCollectedMessage(ITier tier, ICityFacade cityFacade)
        {
            // Cities with several tier collections name the tier in the message; otherwise
            // tournament cities get the trade-in wording and the rest the turn-in wording, all
            // showing the tier's item count.
            if (cityFacade.TiersInfo.HasMultipleCollections)
            {
                return string.Format(Constants.CollectionItemsCollectedLastItemWithTierSubHeaderTextTemplate,
                    tier.CollectionItems.Count, tier.Name);
            }

            return !cityFacade.City.Tournament
                ? string.Format(Constants.CollectionItemsCollectedLastItemSubHeaderTextTemplate, tier.CollectionItems.Count)
                : string.Format(Constants.CollectionItemsCollectedTournamentSubHeader, tier.CollectionItems.Count);
        }

        private static string GetButtonText(PopupMode mode, bool isTierCollectionJustFirstlyCollected, bool isTournamentCity, bool isUserAbleToPlayNow)
        {
            switch (mode)
            {
                case PopupMode.ItemCollected:
                    return GetButtonTextForItemCollectedMode(isTierCollectionJustFirstlyCollected, isTournamentCity);
                case PopupMode.NewTier:
                    return isUserAbleToPlayNow ? Constants.NextTierButtonTextPlay : Constants.NextTierButtonTextContinue;
                case PopupMode.GoldPlus:
                    return Constants.NextTierButtonTextContinue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Mirrors the sub-header rule: an incomplete set gets Continue, a complete one Turn In, or
        /// Trade In for tournament cities.
        /// </summary>
        private static string GetButtonTextForItemCollectedMode(bool isTierCollectionJustFirstlyCollected, bool isTournamentCity)
        {
            if (!isTierCollectionJustFirstlyCollected)
            {
                return Constants.CollectionItemsCollectedButtonTextContinue;
            }

            return !isTournamentCity ? Constants.CollectionItemsCollectedButtonTextTurnIn : Constants.CollectionItemsCollectedButtonTextTradeIn;
        }

        /// <summary>
        /// True only when sharing is supported, an item was just claimed, and the set is still
        /// incomplete.
        /// </summary>
        private static bool IsShareButtonVisible(PopupMode mode, bool isTierCollectionJustFirstlyCollected, bool isSharingAvailable) =>
            isSharingAvailable && mode == PopupMode.ItemCollected && !isTierCollectionJustFirstlyCollected;

        /// <summary>
        /// Chosen once per Configure call; each helper switches on it.
        /// </summary>
        private enum PopupMode
        {
            ItemCollected,
            NewTier,
            GoldPlus
        }
    }
}
