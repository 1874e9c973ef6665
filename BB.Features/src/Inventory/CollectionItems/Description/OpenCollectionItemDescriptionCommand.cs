/*
 * Opens the collection item description popup and, when the user picks an item to send, the gift
 * center for that item. The main resource bundle is downloaded first at high priority, and nothing
 * opens if that fails or the parent controller is stopping. The description controller then runs
 * as a child of the given controller, and its result decides whether the gift center follows.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Utils;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using IXTALOR.Log;

namespace BB.Features.Inventory.CollectionItems.Description
{
    public class OpenCollectionItemDescriptionCommand : IOpenCollectionItemDescriptionCommand
    {
        #region Parameters
        /// <summary>
        /// Immutable inputs copied into the controller's own Parameters; the category defaults to
        /// Unknown when not given.
        /// </summary>
        public class Parameters
        {
            public readonly int CityId;
            public readonly int TierNumber;
            public readonly int InitialItemId;
            public readonly CityCategory CityCategory;

            public Parameters(int cityId, int tierNumber, int initialItemId, CityCategory cityCategory = CityCategory.Unknown)
            {
                CityId = cityId;
                TierNumber = tierNumber;
                InitialItemId = initialItemId;
                CityCategory = cityCategory;
            }
        }
        #endregion

        private readonly ICreateControllerCommand               _createControllerCommand;
        private readonly GameSession                            _gameSession;
        private readonly IOpenGiftCenterCommand                 _openGiftCenterCommand;
        private readonly IDownloadRemoteResourceCommand         _downloadRemoteResourceCommand;
        private readonly ICollectionItemsDescriptionPathResolver    _pathResolver;

        public OpenCollectionItemDescriptionCommand(
            ICreateControllerCommand createControllerCommand,
            GameSession gameSession,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand, 
            ICollectionItemsDescriptionPathResolver pathResolver)
        {
            _createControllerCommand        = createControllerCommand;
            _gameSession                    = gameSession;
            _openGiftCenterCommand          = openGiftCenterCommand;
            _downloadRemoteResourceCommand  = downloadRemoteResourceCommand;
            _pathResolver                   = pathResolver;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, Parameters parameters)
        {
            // The download is tied to the parent's StopToken, so stopping the parent cancels the
            // wait.
            bool isSucceed = await _downloadRemoteResourceCommand.DownloadAsync(_pathResolver.MainBundleId, DownloadSettings.WithHighPriority, controller.StopToken);

            // Returns on a failed download or a parent that is stopping, without showing anything.
            if (!isSucceed || controller.StopToken.IsCancellationRequested) 
                return;

            var controllerParameters = new CollectionItemsDescriptionController.Parameters
                                       {
                                           CityId        = parameters.CityId,
                                           TierNumber    = parameters.TierNumber,
                                           InitialItemId = parameters.InitialItemId,
                                           CityCategory  = parameters.CityCategory
                                       };

            // The given viewContext is passed on for the popup, with the two optional arguments
            // left null.
            OperationResult<CollectionItemDescriptionResult> result = await _createControllerCommand.CreateAndAddControllerAsync<CollectionItemsDescriptionController, CollectionItemsDescriptionController.Parameters, CollectionItemDescriptionResult>(controller, controllerParameters, null, null, viewContext);

            // Only a completed result with the SendCollection state continues; a Closed or
            // cancelled result ends the command.
            if (result.IsCompleted && result.Result.State == CollectionItemDescriptionResult.CloseState.SendCollection)
            {
                CollectionItemViewModel itemViewModel = result.Result.CollectionItemViewModel;
                // Collections are looked up by the item's city id; if none is found, the gift
                // center is not opened.
                if (_gameSession.Collections.TryGetValue(itemViewModel.ItemCityId, out Collection collection))
                {
                    CollectionItem collectionItem = collection.GetItemById(itemViewModel.ItemId);
                    // The item from the session's collection is turned into a giftable item sent
                    // as a Collection reward.
                    GiftCenterOpeningParameters giftCenterParameters = GiftCenterOpeningParameters.SendGiftableItem(
                        collectionItem.ToGiftableItem(),
                        Features.Models.Rewards.RewardType.Collection);
                    // The gift limit comes from the view model, and puzzle items are shown without
                    // a frame.
                    giftCenterParameters.CollectionGiftLimit = itemViewModel.GetCollectionGiftLimit();
                    giftCenterParameters.ShowGiftItemWithoutFrame = itemViewModel.CollectionType == CollectionType.Puzzle;
                    await _openGiftCenterCommand.ExecuteAsync(controller, giftCenterParameters, viewContext);
                }
            }
        }
    }
}
