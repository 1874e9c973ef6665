/*
 * Produces collection-item views in several forms. One is a remote-loading node that is configured
 * through ViewLoaded callbacks. Another is an immediately initialized view from the UI factory,
 * and another is an async resource load that honours cancellation. All forms resolve the asset
 * path through ICollectionItemsPathResolver and mark items as hard to get from static data. The
 * hard-to-get check maps the item to a city and asks that city's facade for the item's gift type.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication.StaticData;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Views;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards
{
    internal class CollectionItemViewFactory : ICollectionItemViewFactory
    {
        public CollectionItemViewFactory(
            Game game,
            IUiFactory uiFactory,
            ICreateResourceCommand createResourceCommand,
            IRemoteResourceLoader remoteResourceLoader,
            IStaticDataRepository staticDataRepository,
            ICollectionItemsPathResolver collectionItemsPathResolver,
            Func<int, ICityFacade> cityFacadeFactory)
        {
            _game = game;
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
            _remoteResourceLoader = remoteResourceLoader;
            _staticDataRepository = staticDataRepository;
            _collectionItemsPathResolver = collectionItemsPathResolver;
            _cityFacadeFactory = cityFacadeFactory;
        }

        /// <summary>
        /// The remote node is returned right away, and its content arrives later. Every adjustment
        /// is therefore queued as a ViewLoaded handler. The handlers run in the order they were
        /// added: hard-to-get marking, then the amount badge, then centering. All of them are
        /// attached before Path is assigned.
        /// </summary>
        public IContentView CreateCollectionItemView(int itemId, Size size, int amount = 0, bool isCustomCentering = false)
        {
            var view = new RemoteResourceNode<ICollectionItemView>(_game, _remoteResourceLoader, true);
            // A zero size leaves the node's bounding rectangle unset, and the node keeps its own
            // bounds.
            if (!Size.IsValueZero(ref size))
            {
                view.BoundingRect = new Rectangle(size);
            }

            var itemIsHardToGet = CollectionItemIsHardToGet(itemId);
            if (itemIsHardToGet)
            {
                view.ViewLoaded += item => item.ShowHardToGet();
            }

            // The amount badge is added only for a positive amount, so the default of 0 gives a
            // view without a badge.
            if (amount > 0)
            {
                view.ViewLoaded += collectionView =>
                {
                    var amountView = CreateAmountView(itemIsHardToGet);
                    amountView.SetAmount(amount);
                    amountView.SetViewState(true);
                    collectionView.SetAmountView(amountView);
                };
            }

            if (isCustomCentering)
            {
                // Scales the content uniformly to fit size, then shifts it by its centre point
                // times that scale so the centre lands at the origin. Example: a centre of (10,
                // 20) at scale 0.5 gives a position of (-5, -10).
                view.ViewLoaded += collectionView =>
                {
                    var pos = collectionView.GetCenterPosition();
                    var stretchMode = StretchMode.Uniform;
                    var stretchDirection = StretchDirection.Both;
                    var containerSize = new SizeF(size);
                    var childSize = new SizeF(collectionView.Content.BoundingRect.Size());
                    var scale = Stretch.CalculateScale(stretchMode, stretchDirection, ref containerSize, ref childSize);
                    collectionView.Content.TransformModel.Position = new Vector2D(-pos.X * scale.X, -pos.Y * scale.Y);
                };
            }

            view.Path = GetCollectionItemPath(itemId);
            return new RewardItemContentView(view);
        }

        /// <summary>
        /// This synchronous form initializes the view immediately, so hard-to-get marking is
        /// applied directly rather than through a load callback.
        /// </summary>
        public ICollectionItemView CreateCollectionItemView(int itemId)
        {
            var view = _uiFactory.Create<ICollectionItemView>(GetCollectionItemPath(itemId), initialize: true);
            if (CollectionItemIsHardToGet(itemId))
            {
                view.ShowHardToGet();
            }

            return view;
        }

        public async Task<OperationResult<ICollectionItemView>> CreateCollectionItemViewAsync(int itemId, CancellationToken token)
        {
            var collectionItemResult = await _createResourceCommand.ExecuteAsync<ICollectionItemView>(GetCollectionItemPath(itemId), DownloadSettings.Default, token);
            // A view that finished loading just before cancellation is disposed, and an empty
            // result is returned instead.
            if (collectionItemResult.IsCancelled || token.IsCancellationRequested)
            {
                collectionItemResult.DisposeIfCompleted();
                return new OperationResult<ICollectionItemView>();
            }

            // A result that is not cancelled has a view; a failed download comes back not
            // completed and returned above.
            if (CollectionItemIsHardToGet(itemId))
            {
                collectionItemResult.Result.ShowHardToGet();
            }

            return collectionItemResult;
        }

        /// <summary>
        /// Card gets the card template. Every other collection type gets the puzzle template.
        /// </summary>
        public ICollectionItemTemplateView CreateCollectionItemTemplateView(CollectionType collectionType = CollectionType.Card)
        {
            return collectionType == CollectionType.Card
                ? CreateTemplateView<CollectionCardTemplateView>(_collectionItemsPathResolver.ResolveCollectionCardTemplatePath())
                : CreateTemplateView<CollectionPuzzleTemplateView>(_collectionItemsPathResolver.ResolveCollectionPuzzleTemplatePath());
        }

        /// <summary>
        /// The hard-to-get flag is also applied to the badge, so it matches the item view it is
        /// attached to.
        /// </summary>
        public ICollectionItemAmountView CreateAmountView(bool isHardToGet)
        {
            var amountView = _uiFactory.Create<ICollectionItemAmountView>(_collectionItemsPathResolver.ResolveCollectionItemAmountPath(), initialize: true);
            if (isHardToGet)
            {
                amountView.ShowHardToGet();
            }

            return amountView;
        }

        /// <summary>
        /// Returns true only when static data maps the item to a city and that city's collection
        /// marks the item NeverGiftable. An unmapped item or one missing from its city returns
        /// false. Each call asks _cityFacadeFactory for the city's facade.
        /// </summary>
        private bool CollectionItemIsHardToGet(int collectionItemId)
        {
            if (_staticDataRepository.CollectionItemsToCitiesMapping.TryGetValue(collectionItemId, out var cityId))
            {
                var collectionItemData = _cityFacadeFactory(cityId).Collection.Items.FirstOrDefault(item => item.Id == collectionItemId);
                if (collectionItemData != null)
                {
                    return collectionItemData.GiftType == CollectionGiftType.NeverGiftable;
                }
            }

            return false;
        }

        private ICollectionItemTemplateView CreateTemplateView<TTemplateView>(string path)
            where TTemplateView : ICollectionItemTemplateView
        {
            return _uiFactory.Create<TTemplateView>(path, initialize: true);
        }

        private string GetCollectionItemPath(int collectionItemId) => _collectionItemsPathResolver.ResolveCollectionItemPath(collectionItemId);

        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICollectionItemsPathResolver _collectionItemsPathResolver;
        /// <summary>
        /// Turns a city id into that city's facade. It is used only by the hard-to-get check.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
    }
}
