/*
 * Handles a tap on an item in a friend's collection by opening the gift center for that item or
 * showing an error popup. ExecuteAsync first checks the gift settings and returns silently when
 * gifting and social features are unavailable. It then rejects never-giftable items, looks up the
 * item in the injected session's collection for the item's city, and rebuilds its view model to
 * check giftability. If that passes, it opens the gift center preset to send the item. Every
 * failure message goes through ShowErrorPopupAsync, which adds a localized title.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Utils;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Views.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Bsn;
using Monosyne;

namespace BB.Features.Inventory.CollectionItems
{
    internal class ShowFriendCollectionItemCommand : IShowFriendCollectionItemCommand
    {
        private readonly GameSession _gameSession;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ICitiesRepository _citiesRepository;
        private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
        private readonly IGameSessionProvider _gameSessionProvider;
        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowFriendCollectionItemCommand(GameSession gameSession, IGiftCenterSettings giftCenterSettings,
                                               IBingoSocialNetworkSettings bingoSocialNetworkSettings, ICitiesRepository citiesRepository,
                                               ICollectionItemsDataRepository collectionItemsDataRepository, IGameSessionProvider gameSessionProvider,
                                               IOpenGiftCenterCommand openGiftCenterCommand, IShowPopupCommand showPopupCommand)
        {
            _gameSession = gameSession;
            _giftCenterSettings = giftCenterSettings;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _citiesRepository = citiesRepository;
            _collectionItemsDataRepository = collectionItemsDataRepository;
            _gameSessionProvider = gameSessionProvider;
            _openGiftCenterCommand = openGiftCenterCommand;
            _showPopupCommand = showPopupCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CollectionItemViewModel viewModel, CancellationToken token)
        {
            var supportedGiftCenter = _giftCenterSettings.SupportsGiftCenter;
            // Sending counts as supported when both sending and requesting gifts are on, or when
            // the send-only feature flag is set.
            var supportsSending = (_giftCenterSettings.SupportsSendGifts && _giftCenterSettings.SupportsRequestGifts)
                                  || _bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled;
            var supportsSocial = _giftCenterSettings.SupportsShowingSocialFeatures;

            // For example, gift center on, sending off and social on continues. Gift center off
            // returns with no popup.
            if (!supportedGiftCenter || (!supportsSending && !supportsSocial))
                return;

            // Never-giftable items stop here with their own message, before any collection lookup.
            if (viewModel.ItemGiftType == CollectionGiftType.NeverGiftable)
            {
                string neverGiftableMessage = LanguageManager.GetText(2008, viewModel.ItemName);
                await ShowErrorPopupAsync(viewContext, neverGiftableMessage, token);
                return;
            }

            // This message is shared by the two later failures: no collection for the city, or
            // CanGift returning false.
            string message = LanguageManager.GetText(2009, viewModel.ItemName);

            if (_gameSession.Collections.TryGetValue(viewModel.ItemCityId, out Collection collection))
            {
                CollectionItem collectionItem = collection.GetItemById(viewModel.ItemId);
                CityModel city = _citiesRepository.Get(viewModel.ItemCityId);
                // A fresh view model is built for this single item and taken at index 0. The
                // giftability and limit checks use it instead of the passed-in viewModel.
                CollectionItemViewModel itemViewModel = _collectionItemsDataRepository.GetCollectionItemModels(city.Id, new[] {collectionItem})[0];

                if (!itemViewModel.CanGift())
                {
                    await ShowErrorPopupAsync(viewContext, message, token);
                    return;
                }

                string userId = _gameSessionProvider.GameSession.UserProfile.UserId;
                // Built from the collection item with reward type Collection. The gift limit comes
                // from the rebuilt model, and the frame is hidden for puzzle cities.
                GiftCenterOpeningParameters parameters = GiftCenterOpeningParameters.SendGiftableItem(collectionItem.ToGiftableItem(), RewardType.Collection);
                parameters.PreselectedUserId = userId;
                parameters.CollectionGiftLimit = itemViewModel.GetCollectionGiftLimit();
                parameters.ShowGiftItemWithoutFrame = city.CollectionType == CollectionType.Puzzle;
                await _openGiftCenterCommand.ExecuteAsync(controller, parameters, viewContext);
            }
            else
                await ShowErrorPopupAsync(viewContext, message, token);
        }

        private Task ShowErrorPopupAsync(IViewContext viewContext, string message, CancellationToken token)
        {
            string title = LanguageManager.GetText(2007);
            // A single-button popup with no close control, so the user can only dismiss it with
            // the button.
            return _showPopupCommand.CreateAndShowPopupAsync<IGenericPopup, Unit>(viewContext, token, popup => popup.WithButtonText("Okay").WithTitle(title).WithMessage(message).WithoutClose());
        }
    }
}
