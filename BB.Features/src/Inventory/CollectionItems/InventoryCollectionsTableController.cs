/*
 * Handles taps on items in the inventory collections table. In collecting mode it uses the base
 * popup. Otherwise it tries to send the tapped item as a gift through the gift center. First it
 * checks the gift-center settings, then the item's gift type, then whether the user's collection
 * for the item's city holds the item and allows gifting. Each refusal except the settings check
 * ends in a generic one-button error popup from ShowErrorPopupAsync, tied to the controller's
 * StopToken.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Utils;
using BB.Features.Inventory.CollectionItems.Analytics;
using BB.Features.Inventory.CollectionItems.Description;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Stars;
using BB.Features.User.Inventory.Collections;
using BB.Features.Views.Generic;
using Monosyne;

namespace BB.Features.Inventory.CollectionItems;

public class InventoryCollectionsTableController : CollectionsTableController
{
    /// <summary>
    /// Two sessions are kept. The injected _userGameSession is where the tapped item's collection
    /// is looked up. The provider's _gameSession supplies the user id preselected in the gift
    /// center.
    /// </summary>
    private readonly GameSession _userGameSession;
    private readonly GameSession _gameSession;
    private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
    private readonly InventoryInfo _inventoryInfo;
    private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly ICitiesRepository _citiesRepository;
    private readonly IGiftCenterSettings _giftCenterSettings;
    private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

    public InventoryCollectionsTableController(
        IUiFactory uiFactory,
        ICollectionItemsViewFactory collectionItemsViewFactory,
        ICollectionItemsTableModelsFactory collectionTableModelsFactory,
        GameSession userGameSession,
        Func<GameSession, ICollectionItemsDataRepository> collectionItemsDataRepositoryFactory,
        ICollectionItemsDataRepository collectionItemsDataRepository,
        IOpenGiftCenterCommand openGiftCenterCommand,
        IGameSessionProvider gameSessionProvider,
        ViewContextFactory viewContextFactory,
        Func<int, GameSession, ICityFacade> cityFacadeFactory,
        CollectionsTableController.Parameters parameters,
        InventoryInfo inventoryInfo,
        IShowPopupCommand showPopupCommand,
        ICitiesRepository citiesRepository,
        ICollectionsEventProducer collectionsEventProducer,
        IGiftCenterSettings giftCenterSettings,
        IOpenCollectionItemDescriptionCommand openCollectionItemDescriptionCommand,
        IBingoSocialNetworkSettings bingoSocialNetworkSettings,
        ICollectionItemsAnalytics collectionItemsAnalytics
    )
        : base(
            uiFactory,
            collectionItemsViewFactory,
            collectionTableModelsFactory,
            collectionItemsDataRepositoryFactory,
            viewContextFactory,
            cityFacadeFactory,
            parameters,
            collectionsEventProducer,
            openCollectionItemDescriptionCommand,
            collectionItemsAnalytics
        )
    {
        _gameSession = gameSessionProvider.GameSession;
        _userGameSession = userGameSession;
        _collectionItemsDataRepository = collectionItemsDataRepository;
        _inventoryInfo = inventoryInfo;
        _openGiftCenterCommand = openGiftCenterCommand;
        _showPopupCommand = showPopupCommand;
        _citiesRepository = citiesRepository;
        _giftCenterSettings = giftCenterSettings;
        _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
    }

    /// <summary>
    /// In collecting mode the base behavior runs and nothing below is reached. In any other mode
    /// the method checks several conditions in turn and either shows an error popup, returns
    /// silently, or opens the gift center for this item.
    /// </summary>
    protected override async Task ShowCollectionItemsPopupAsync(IViewContext viewContext, CollectionItemViewModel viewModel)
    {
        if (_inventoryInfo.Mode == InventoryMode.Collecting)
        {
            await base.ShowCollectionItemsPopupAsync(viewContext, viewModel);
            return;
        }

        var isGiftCenterEnabled = _giftCenterSettings.SupportsGiftCenter;
        var canSendOrReceiveGifts = (_giftCenterSettings.SupportsSendGifts && _giftCenterSettings.SupportsRequestGifts)
                                    || _bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled;
        var canSendCollectionItemGiftToAnotherGameFriend = _giftCenterSettings.SupportsShowingSocialFeatures;

        // Gifting goes on only if the gift center is supported and at least one route exists. The
        // routes are both send and request support, the send-only social-network feature, or
        // social features. For example, send supported but request not, send-only off and social
        // off returns here.
        if (!isGiftCenterEnabled
            || (!canSendOrReceiveGifts && !canSendCollectionItemGiftToAnotherGameFriend))
        {
            // This exit shows no popup, unlike the item-level refusals below.
            return;
        }

        // Check if the item can never be gifted
        if (viewModel.ItemGiftType == CollectionGiftType.NeverGiftable)
        {
            // A NeverGiftable item gets its own message, built with the item name, and stops
            // before any collection lookup.
            var giftedMessage = LanguageManager.GetText(2008, viewModel.ItemName);
            await ShowErrorPopupAsync(viewContext, giftedMessage);
            return;
        }

        // This message is shared by the two later refusals: an item whose model says it cannot be
        // gifted, and an item whose city has no collection in the user session.
        var message = LanguageManager.GetText(2009, viewModel.ItemName);

        // The collection is keyed by the item's city id, so a missing city leads to the else
        // branch and the error popup.
        var isCollectionFound = _userGameSession.Collections.TryGetValue(viewModel.ItemCityId, out var collection);

        if (isCollectionFound)
        {
            // The item is cast to CollectionItem so it can be passed both to the data repository
            // and to ToGiftableItem below.
            var collectionItem = (CollectionItem)collection.GetItemById(viewModel.ItemId);
            var cityModel = _citiesRepository.Get(viewModel.ItemCityId);
            var collectionItemViewModel =
                _collectionItemsDataRepository.GetCollectionItemModels(cityModel.Id, new[] { collectionItem })[0];
            var canGift = collectionItemViewModel.CanGift();

            if (!canGift)
            {
                await ShowErrorPopupAsync(viewContext, message);
                return;
            }

            var userId = _gameSession.UserProfile.UserId;
            var iinfo = GiftableItemExtensions.ToGiftableItem(collectionItem);
            var openGiftCenterParameters = GiftCenterOpeningParameters.SendGiftableItem(iinfo, RewardType.Collection);
            openGiftCenterParameters.PreselectedUserId = userId;
            // The gift limit comes from the freshly built item model, not from the tapped view
            // model.
            openGiftCenterParameters.CollectionGiftLimit = collectionItemViewModel.GetCollectionGiftLimit();
            // This controller is passed to the command along with the view context the popup was
            // requested from.
            await _openGiftCenterCommand.ExecuteAsync(this, openGiftCenterParameters, viewContext);
        }
        else
        {
            await ShowErrorPopupAsync(viewContext, message);
        }
    }

    /// <summary>
    /// The popup task is returned without awaiting, so callers await it themselves. The popup has a
    /// title text, the given message, an "Okay" button and no close control. It is bound to
    /// StopToken, the token this controller's popups use.
    /// </summary>
    private Task ShowErrorPopupAsync(IViewContext viewContext, string message)
    {
        var title = LanguageManager.GetText(2007);

        var showGenericPopupTask = _showPopupCommand.CreateAndShowPopupAsync<IGenericPopup, Unit>(
            viewContext,
            StopToken,
            popup =>
            {
                popup.WithButtonText("Okay")
                    .WithTitle(title)
                    .WithMessage(message)
                    .WithoutClose();
            });

        return showGenericPopupTask;
    }
}
