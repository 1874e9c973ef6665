/*
 * Builds inbox gift item views for two cases: a gift described by a feature model, and a gift sent
 * by another user. Both cases first load the view through the create-resource command, then
 * configure it. The feature case binds feature data through the featured-system decorator, with
 * the inbox API call handler added as a custom handler. It then applies gold styling and an
 * optional credits or chef-points claim panel taken from the feature's game config. The user-gift
 * case applies blue styling, the sender's avatar, an optional countdown and a collected-item
 * sub-view. An empty OperationResult means the work was cancelled, failed or the gift type is not
 * supported.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.City.Models;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.FeaturedSystem;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core;

namespace BB.Features.GiftCenter.Views
{
    /// <summary>
    /// Holds only the injected collaborators and keeps no per-call state, so each call builds an
    /// independent view.
    /// </summary>
    class InboxGiftItemViewFactory : IInboxGiftItemViewFactory
    {
        readonly ICreateResourceCommand _createResourceCommand;
        readonly ICommonFonts _commonFonts;
        readonly IInboxApiCallActionHandler _inboxApiCallActionHandler;
        readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        readonly IInboxGiftedItemProvider _inboxGiftedItemProvider;
        readonly ICollectedItemViewFactory _collectedItemViewFactory;
        readonly IUserAvatarViewModelFactory _avatarViewModelFactory;

        public InboxGiftItemViewFactory(
            ICreateResourceCommand createResourceCommand,
            ICommonFonts commonFonts,
            IInboxApiCallActionHandler inboxApiCallActionHandler,
            IFeaturedSystemViewDecorator featuredSystemViewDecorator,
            IInboxGiftedItemProvider inboxGiftedItemProvider,
            ICollectedItemViewFactory collectedItemViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory
            )
        {
            _createResourceCommand = createResourceCommand;
            _commonFonts = commonFonts;
            _inboxApiCallActionHandler = inboxApiCallActionHandler;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _inboxGiftedItemProvider = inboxGiftedItemProvider;
            _collectedItemViewFactory = collectedItemViewFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
        }

        /// <summary>
        /// Cancellation is checked twice, after the view loads and after binding. A view that was
        /// loaded but not handed back is disposed on either exit, so the caller only receives a
        /// view it must dispose itself, through the returned result.
        /// </summary>
        public async Task<OperationResult<InboxGiftItemViewFactoryResult>> CreateRegularGiftViewAsync(
            ControllerBase controller, FeatureModel feature, CancellationToken cancellationToken)
        {
            var createViewResult = await CreateGiftItemViewAsync(cancellationToken);
            if (createViewResult.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                // The load can finish even when the token is cancelled afterward, so the view is
                // disposed only if it was actually created.
                createViewResult.DisposeIfCompleted();
                return new OperationResult<InboxGiftItemViewFactoryResult>();
            }

            var view = createViewResult.Result;
            var actionHandlerResult = await BindFeatureDataAsync(controller, feature, view);

            // Binding runs on the controller's stop token rather than the caller's, so the
            // caller's token is checked again here once binding returns.
            if (!actionHandlerResult.IsCompleted || cancellationToken.IsCancellationRequested)
            {
                view.Dispose();
                return new OperationResult<InboxGiftItemViewFactoryResult>();
            }

            view.SetGoldAppearance();
            view.IsCollectionItemVisible = false;
            SetupCustomConfig(view, feature);
            return new OperationResult<InboxGiftItemViewFactoryResult>(new InboxGiftItemViewFactoryResult(view, actionHandlerResult.Result));
        }

        public async Task<OperationResult<IInboxGiftItemView>> CreateGiftedItemViewAsync(GiftItemModel giftItemModel, CancellationToken cancellationToken)
        {
            // Item types that are not only-gift types return an empty result before any resource
            // is loaded.
            if (!giftItemModel.ItemType.IsOnlyGiftItem())
            {
                return new OperationResult<IInboxGiftItemView>();
            }

            var createViewResult = await CreateGiftItemViewAsync(cancellationToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IInboxGiftItemView>();
            }

            var view = createViewResult.Result;
            view.SetBlueAppearance();
            view.IsCollectionItemVisible = true;
            view.SetupAvatarView();
            view.EnableButtonCustomBehavior();
            view.SetFont(_commonFonts.GetBitmapFontName(FontName.MemphisBold, FontType.Stroke));
            // The first gift message supplies the sender avatar, the expiration and the attachment
            // options, so the model must hold at least one message.
            var giftedItemMessageDto = giftItemModel.GiftMessages[0];
            if (createViewResult.IsCompleted)
            {
                var collectionViewOptions = new CollectedItemViewFactoryOptions();
                // This is the same object as view, taken from the same completed result.
                var giftItemView = createViewResult.Result;
                var collectionItem = _inboxGiftedItemProvider.GetGiftableItem(giftItemModel);

                // Puzzle collection items switch the placeholder to its puzzle state and ask the
                // collected-item view for custom centering.
                if (collectionItem.Options?.CollectionType == CollectionType.Puzzle)
                {
                    view.ItemPlaceholderToPuzzleState();
                    collectionViewOptions.IsCustomCentering = true;
                }
                
                var avatarModel = UserAvatarConverter.ToModel(giftedItemMessageDto.sender.avatar);
                giftItemView.SetAvatar(_avatarViewModelFactory.Create(avatarModel, giftedItemMessageDto.sender.frameId));

                giftItemView.SetData(giftItemModel.Status, collectionItem, giftItemModel.GiftMessages);

                // A countdown starts only for a positive expiration. A null or zero value leaves
                // the view without a timer.
                if (giftedItemMessageDto.expiration != null && giftedItemMessageDto.expiration > 0)
                {
                    giftItemView.SetupManualCountdown(giftedItemMessageDto.expiration.Value.ToDateTime());
                }
                
                // Options come from the first attachment's payload. When they are null, FeatureId
                // and Rarity keep the defaults of a freshly built options object.
                var collectionOptions = giftedItemMessageDto.attachments[0].payload.options;
                if (collectionOptions != null)
                {
                    // A non-zero restaurant id takes precedence; otherwise the album id is used.
                    // For example, restaurant_id 0 and album_id 7 give FeatureId 7.
                    collectionViewOptions.FeatureId = collectionOptions.restaurant_id != 0 ? collectionOptions.restaurant_id : collectionOptions.album_id;
                    // The rarity is cast through int, so it maps to RewardRarity by numeric value.
                    collectionViewOptions.Rarity = (RewardRarity) (int) collectionOptions.rarity;
                }
                
                // The sub-view is sized from the gift view's own GiftItemSize and built with the
                // options gathered above.
                giftItemView.SetView(
                    giftItemModel.Status,
                    _collectedItemViewFactory.Create(
                        giftItemModel.ItemType,
                        collectionItem.Id,
                        giftItemView.GiftItemSize,
                        collectionViewOptions
                        )
                    );
            }
            
            return new OperationResult<IInboxGiftItemView>(view);
        }

        /// <summary>
        /// The credits config is checked before chef points, so credits win if both could match. A
        /// component whose custom data equals the default adds no panel, and a feature with neither
        /// config adds none.
        /// </summary>
        static void SetupCustomConfig(IInboxGiftItemView view, FeatureModel feature)
        {
            var configComponent = feature.GetComponent<GameConfigComponent>(ComponentType.GameConfig);
            if (configComponent is CustomGameConfigComponent<GiftTrsMultiplierData> trsComponent && trsComponent.CustomData != default(GiftTrsMultiplierData))
            {
                SetupCreditsView(view, trsComponent.CustomData);
            }
            else if (configComponent is CustomGameConfigComponent<GiftChefPointsData> cpComponent && cpComponent.CustomData != default(GiftChefPointsData))
            {
                SetupChefPointsView(view, cpComponent.CustomData);
            }
        }

        /// <summary>
        /// Copies the config's initial and final amounts, multiplier text and other-rewards flag
        /// into the claim-credits appearance.
        /// </summary>
        static void SetupCreditsView(IInboxGiftItemView view, GiftTrsMultiplierData configData)
        {
            view.SetClaimCreditsView(new InboxGiftItemViewAppearanceParameters
            {
                InitialCreditsAmount = configData.initial,
                FinalCreditsAmount = configData.final,
                MultiplierText = configData.multiplier,
                HasOtherRewards = configData.otherRewards
            });
        }

        static void SetupChefPointsView(IInboxGiftItemView view, GiftChefPointsData configData)
        {
            view.SetClaimChefPointsView(configData.points);
        }

        /// <summary>
        /// The inbox API call handler is passed as the only custom action handler, so it can handle
        /// API-call actions from the bound content. The decorator's result supplies the action
        /// result producer returned to the caller.
        /// </summary>
        Task<OperationResult<IFeatureActionResultProducer>> BindFeatureDataAsync(ControllerBase controller, FeatureModel feature, IInboxGiftItemView view)
        {
            var bindingOptions =
                new FeatureComponentsBinderParameters(true, null)
                {
                    CustomHandlers = new IComponentActionHandler[] {_inboxApiCallActionHandler}
                };
            return _featuredSystemViewDecorator.DecorateContentAsync(view, feature, controller, controller.StopToken, bindingOptions);
        }
        
        /// <summary>
        /// Loads the view resource with default download settings. Cancellation through the token
        /// is reported as a cancelled result.
        /// </summary>
        Task<OperationResult<IInboxGiftItemView>> CreateGiftItemViewAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IInboxGiftItemView>(DownloadSettings.Default, cancellationToken);
        }
    }

    /// <summary>
    /// Pairs a bound view with its action result producer. Disposing the pair disposes only the
    /// view.
    /// </summary>
    public class InboxGiftItemViewFactoryResult : System.IDisposable
    {
        public readonly IInboxGiftItemView View;
        public readonly IFeatureActionResultProducer ActionResultProducer;

        public InboxGiftItemViewFactoryResult(IInboxGiftItemView view, IFeatureActionResultProducer actionResultProducer)
        {
            ActionResultProducer = actionResultProducer;
            View = view;
        }

        public void Dispose()
        {
            View.Dispose();
        }
    }
}
