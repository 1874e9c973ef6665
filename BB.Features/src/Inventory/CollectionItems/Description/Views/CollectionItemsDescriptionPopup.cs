/*
 * Drives a paged description popup for collection items, with one item per page. It keeps the
 * gift, request and collection-pass buttons and the title in step with whichever item is centred.
 * The With* builder calls store settings and then set up paging. Arrow clicks and swipes move
 * through a PaginalScrollBehavior. When a scroll finishes, the item whose cell lines up with the
 * paginator becomes current, and SetData places and shows the buttons for it. Button placement is
 * worked out from the item's gift type, its request ability and the collection-pass count and
 * state. Clicks are passed to listeners as events that carry the current item.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.Features.Inventory.CollectionItems.Description.Models;
using BB.Features.Inventory.CollectionItems.Description.Views.Buttons;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ButtonNode = Monosyne.Scene.V3.Widgets.ButtonNode;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    public class CollectionItemsDescriptionPopup : Popup<Unit>, ICollectionItemsDescriptionPopup
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers cannot throw
        /// a null reference.
        /// </summary>
        public event Action<CollectionItemViewModel> GiftClicked = a => { };
        public event Action<CollectionItemViewModel> RequestClicked = a => { };
        public event Action<CollectionItemViewModel> CollectionPassClicked = a => { };
        public event Action NextClicked = () => { };
        public event Action PreviousClicked = () => { };

        private readonly ScreenSettings _screenSettings;
        private readonly TableNode _tableNode;
        private readonly MoreGiftTooltip _tooltip;
        private readonly IMustWaitTooltip _requestTooltip;

        private readonly ControlNode _title;
        private readonly ButtonNode _buttonRightArrow;
        private readonly ButtonNode _buttonLeftArrow;
        private readonly ControlNode _bannerPlaceholder;
        private readonly TtfTextNode _collectionsTitle;
        private readonly ControlNode _descriptionBoundary;
        private readonly ControlNode _useCollectionPassPlaceholder;

        private readonly RequestCollectionItemButtonComponent _requestButton;
        private readonly GiftCollectionItemButtonComponent _giftButton;
        private readonly CollectionPassButtonComponent _collectionPassButton;

        /// <summary>
        /// The paginator and scroll behavior are created only in WithColumn, so paging and disposal
        /// depend on that call having been made.
        /// </summary>
        private IPaginator _paginator;
        private PaginalScrollBehavior _scrollBehavior;
        private CollectionItemViewModel _collectionItemViewModel;
        /// <summary>
        /// Gift-center support defaults to on; while it is off, GetGiftViewMode returns Hide and
        /// RequestButtonAvailable returns false.
        /// </summary>
        private bool _supportsGiftCenter = true;
        private int _collectionPassAmount;
        private CollectionPassButtonState _collectionPassButtonState;
        /// <summary>
        /// Set only by RefreshCollectionPassAmount when the count reaches zero or below. It keeps
        /// the pass button in the layout as a disabled button instead of removing it, and
        /// UnlockCollectionPassButton uses it to choose between Disable and Enable.
        /// </summary>
        private bool _isCollectionPassButtonDisabled;
        /// <summary>
        /// Set while an animation or similar holds the pass button; clicks are dropped even if the
        /// underlying control still reports them.
        /// </summary>
        private bool _isCollectionPassButtonLocked;
        private bool _ignoreCloseButton;

        public CollectionItemsDescriptionPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            ScreenSettings screenSettings,
            IPopupKeyboardSettings keyboardSettings,
            ICollectionItemsDescriptionPathResolver pathResolver,
            InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _screenSettings = screenSettings;

            var closeButton = _rootNode.FindByIdAndVerify<ButtonNode>("close_button");
            _title = _rootNode.FindByIdAndVerify<ControlNode>("title");
            var cutCutContent = _rootNode.FindByIdAndVerify<RasterizerNode>("cut_cont");
            _buttonRightArrow = _rootNode.FindByIdAndVerify<ButtonNode>("button_right_arrow");
            _buttonLeftArrow = _rootNode.FindByIdAndVerify<ButtonNode>("button_left_arrow");
            _bannerPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("banner_placeholder");
            _collectionsTitle = _title.FindByIdAndVerify<TtfTextNode>("collections_title");
            _descriptionBoundary = cutCutContent.FindByIdAndVerify<ControlNode>("description_boundary");
            _useCollectionPassPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("use_animation_ph");

            _requestTooltip = uiFactory.Create<IMustWaitTooltip>(pathResolver.ResolveMustWaitTooltipViewPath(), true);
            _requestButton = new RequestCollectionItemButtonComponent(rootNode, keyboardSettings, _requestTooltip);
            _requestButton.OnClicked += OnRequestClicked;

            _giftButton = new GiftCollectionItemButtonComponent(rootNode);
            _giftButton.OnClicked += OnGiftClicked;
            _giftButton.OnShowTooltip += OnShowToolTip;

            closeButton.Clicked += OnCloseClicked;

            // Description cells come from a pool, and the factory loads each template view from
            // the resolved path as it is needed.
            var cellsCache = new PooledScrollItemCache();
            cellsCache.RegisterPool<CollectionItemDescriptionTemplateView>(new ObjectPool<IScrollItem>(
                () => uiFactory.Create<ICollectionItemDescriptionTemplateView>(pathResolver.ResolveDescriptionTemplatePath(), true),
                2));
            _tableNode = new TableNode(
                Game,
                new CollectionItemDescriptionBinding(cellsCache))
            {
                SizeMode = SizeMode.Strict
            };
            // The table, each column and each row are all sized to the description boundary, so
            // exactly one item fills the viewport per page. For example, a 600-wide boundary puts
            // item n at x = 600·n.
            _tableNode.BoundingRect = new Rectangle(new Size(_descriptionBoundary.BoundingRect.Width, _descriptionBoundary.BoundingRect.Height));
            _tableNode.DefaultColumnWidth = _descriptionBoundary.BoundingRect.Width;
            _tableNode.DefaultRowHeight = _descriptionBoundary.BoundingRect.Height;

            _tooltip = uiFactory.Create<MoreGiftTooltip>(pathResolver.ResolveMoreGiftTooltipViewPath(), true);

            _descriptionBoundary.AddChild(_tableNode);

            _buttonRightArrow.Clicked += ShowNext;
            _buttonLeftArrow.Clicked += ShowPrevious;

            _collectionPassButton = new CollectionPassButtonComponent(rootNode, inputManager);
            _collectionPassButton.OnClicked += OnCollectionPassClicked;
        }

        public CollectionItemsDescriptionTableModel Model { set => _tableNode.DataModel = value; }

        /// <summary>
        /// SetData runs at once and reads the gift-center flag and the collection-pass state, so
        /// WithSupportsGiftCenter and WithCollectionPass must be called first. Values set
        /// afterwards take effect only on the next SetData, after a scroll or a RefreshView.
        /// </summary>
        public ICollectionItemsDescriptionPopup WithCollection(CollectionItemViewModel collectionViewModel)
        {
            SetData(collectionViewModel);
            return this;
        }

        /// <summary>
        /// Only stores the values; the pass button picks them up the next time SetData runs.
        /// </summary>
        public ICollectionItemsDescriptionPopup WithCollectionPass(int collectionPassAmount, CollectionPassButtonState buttonState)
        {
            _collectionPassButtonState = buttonState;
            _collectionPassAmount = collectionPassAmount;
            return this;
        }

        /// <summary>
        /// Turns the starting column into a pixel offset and starts both the paginator and the
        /// table at that offset, so the popup opens on that item without scrolling. For example,
        /// column 3 with a 600-wide boundary gives an offset of 1800.
        /// </summary>
        public ICollectionItemsDescriptionPopup WithColumn(int initialColumn)
        {
            var offset = initialColumn * _descriptionBoundary.BoundingRect.Width;
            _paginator = new Paginator(offset);
            _scrollBehavior = new PaginalScrollBehavior(
                Content.GetFramePulse(),
                _paginator,
                new SwipeHandler(_screenSettings.ResolutionHeight),
                300);
            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;
            _tableNode.ScrollBehaviour = _scrollBehavior;
            _tableNode.ContentOffset = new Vector2D(offset, 0);
            return this;
        }

        public ICollectionItemsDescriptionPopup WithSupportsGiftCenter(bool supportsGiftCenter)
        {
            _supportsGiftCenter = supportsGiftCenter;
            return this;
        }

        public ICollectionItemsDescriptionPopup WithRequestGift(bool isRequestAvailable)
        {
            _requestButton.ShowBadge(isRequestAvailable);
            return this;
        }

        public void AsDefault()
        {
            ShowButtons();
        }

        public void AsPreview()
        {
            HideButtons();
        }

        /// <summary>
        /// Re-reads the current item from the table model, matched by ItemId and falling back to
        /// the cached instance, then rebuilds the buttons from that fresh data.
        /// </summary>
        public void RefreshView()
        {
            HideAllButtons();
            SetData(GetCurrentViewModel());
        }

        public void ShowRequestWaitTooltip()
        {
            _requestButton.ShowRequestWaitTooltip();
        }

        public void UpdateRequestTooltip(TimeSpan time)
        {
            _requestButton.UpdateRequestTooltip(time);
        }

        public void HideRequestWaitTooltip()
        {
            _requestButton.HideRequestWaitTooltip();
        }

        /// <summary>
        /// Fails with Size.Empty when no rendered cell matches the current item's ItemId.
        /// </summary>
        public bool TryGetCollectionItemSize(out Size size)
        {
            if (TryGetCurrentTemplateView(out var view))
            {
                size = view.CollectionItemSize;
                return true;
            }

            size = Size.Empty;
            return false;
        }

        /// <summary>
        /// Relies on an item already having been set through WithCollection or a finished scroll.
        /// </summary>
        public CollectionButtonPosition GetCollectionPassButtonPosition()
        {
            var giftViewMode = GetGiftViewMode(_collectionItemViewModel);
            return GetCollectionPassButtonPosition(_collectionItemViewModel, giftViewMode);
        }

        public void AddViewToAnimationNode(IContentView view)
        {
            _useCollectionPassPlaceholder.AddChild(view);
        }

        public void RemoveViewFromAnimationNode(IContentView view)
        {
            _useCollectionPassPlaceholder.RemoveChild(view);
        }

        /// <summary>
        /// Completes at once with nothing to animate when the current item's cell is not found.
        /// </summary>
        public Task ShowAmountAnimationAsync(CancellationToken token)
        {
            if (TryGetCurrentTemplateView(out var view) == false)
            {
                return Task.CompletedTask;
            }

            return view.ShowAmountAnimationAsync(token);
        }

        /// <summary>
        /// Locking blocks clicks but leaves the enabled or disabled look alone;
        /// UnlockCollectionPassButton then restores the look from the disabled flag.
        /// </summary>
        public void LockCollectionPassButton()
        {
            _collectionPassButton.DisableClick();
            _isCollectionPassButtonLocked = true;
        }

        public void UnlockCollectionPassButton()
        {
            if (_isCollectionPassButtonDisabled)
            {
                _collectionPassButton.Disable();
            }
            else
            {
                _collectionPassButton.Enable();
            }
            _isCollectionPassButtonLocked = false;
        }

        /// <summary>
        /// A count of zero or less disables the button and sets the flag that keeps it counted as
        /// available. For example, WithCollectionPass(0, visible state) alone gives position None,
        /// but after RefreshCollectionPassAmount(0) the button takes a position and shows as
        /// disabled.
        /// </summary>
        public void RefreshCollectionPassAmount(int collectionPassAmount)
        {
            _collectionPassAmount = collectionPassAmount;
            if (collectionPassAmount > 0)
            {
                _isCollectionPassButtonDisabled = false;
                _collectionPassButton.Enable();
            }
            else
            {
                _isCollectionPassButtonDisabled = true;
                _collectionPassButton.Disable();
            }
        }

        /// <summary>
        /// Only sets a flag; the close button still receives clicks, but OnCloseClicked ignores
        /// them until EnableCloseButton.
        /// </summary>
        public void DisableCloseButton()
        {
            _ignoreCloseButton = true;
        }

        public void EnableCloseButton()
        {
            _ignoreCloseButton = false;
        }

        /// <summary>
        /// Detaches this popup's handlers before disposing each component, and hides the
        /// request-wait tooltip before the tooltip is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            _scrollBehavior.Dispose();
            _tooltip.Dispose();
            HideRequestWaitTooltip();
            _requestButton.OnClicked -= OnRequestClicked;
            _requestButton.Dispose();
            _requestTooltip.Dispose();
            _giftButton.OnClicked -= OnGiftClicked;
            _giftButton.OnShowTooltip -= OnShowToolTip;
            _giftButton.Dispose();
            _collectionPassButton.OnClicked -= OnCollectionPassClicked;
            _collectionPassButton.Dispose();
        }

        private void OnCloseClicked()
        {
            if (_ignoreCloseButton == false)
            {
                DoClose(Unit.Nothing);
            }
        }

        private void OnGiftClicked()
        {
            GiftClicked(_collectionItemViewModel);
        }

        private void OnShowToolTip()
        {
            _tooltip.Show(_bannerPlaceholder);
        }

        private void OnRequestClicked()
        {
            RequestClicked(_collectionItemViewModel);
        }

        /// <summary>
        /// Sends the table's latest model instance for the current item, not the cached one, so
        /// listeners see refreshed amounts.
        /// </summary>
        private void OnCollectionPassClicked()
        {
            if (_isCollectionPassButtonLocked == false)
            {
                CollectionPassClicked.Invoke(GetCurrentViewModel());
            }
        }

        /// <summary>
        /// The scroll starts before listeners are told; the current item changes only later, in
        /// OnScrollFinished.
        /// </summary>
        private void ShowNext()
        {
            _scrollBehavior.Next();
            NextClicked();
        }

        private void ShowPrevious()
        {
            _scrollBehavior.Previous();
            PreviousClicked();
        }

        private void SetArrowsEnabled(bool isEnabled)
        {
            _buttonRightArrow.Disabled = !isEnabled;
            _buttonLeftArrow.Disabled = !isEnabled;
        }

        /// <summary>
        /// Hides the buttons and disables the arrows for the whole scroll, so nothing can be tapped
        /// for an item that is moving off screen; OnScrollFinished turns the arrows back on.
        /// </summary>
        private void OnScrollStarted()
        {
            HideAllButtons();
            SetArrowsEnabled(false);
        }

        private void HideAllButtons()
        {
            _requestButton.Hide();
            _giftButton.Hide();
            _collectionPassButton.Hide();
        }

        /// <summary>
        /// The page that has landed is the visible cell whose left edge matches the paginator's
        /// current offset, within a 1e-5 float tolerance. If more than one matches, the last one
        /// wins. Buttons are rebuilt only when that cell's data is a CollectionItemViewModel, but
        /// the arrows are re-enabled either way.
        /// </summary>
        private void OnScrollFinished()
        {
            var indexes = _tableNode.VisibleIndexes();
            var visibleIndex = default(VisualIndex);
            foreach (var index in indexes)
            {
                if (Math.Abs(index.VisualRect.X - _paginator.Current) < 1e-5f)
                {
                    visibleIndex = index;
                }
            }

            var model = _tableNode.DataModel.Data(visibleIndex.Index) as CollectionItemViewModel;
            if (model != null)
            {
                SetData(model);
            }
            SetArrowsEnabled(true);
        }

        /// <summary>
        /// Stores the item first, because the position helpers and the click events read it. Each
        /// button is then given a mode, a position and a Show call, with positions taken from a
        /// single computed gift view mode so the three layouts agree.
        /// </summary>
        private void SetData(CollectionItemViewModel viewModel)
        {
            _collectionItemViewModel = viewModel;
            _collectionsTitle.SetText(viewModel.ItemName);
            UpdateTitle();

            var giftViewMode = GetGiftViewMode(viewModel);
            _giftButton.SetViewMode(giftViewMode);
            _giftButton.SetPosition(GetGiftButtonPosition(viewModel, giftViewMode));
            _giftButton.Show();

            _requestButton.SetPosition(GetRequestButtonPosition(viewModel, giftViewMode));
            _requestButton.Show();

            _collectionPassButton.SetPosition(GetCollectionPassButtonPosition(viewModel, giftViewMode));
            _collectionPassButton.SetState(_collectionPassButtonState);
            _collectionPassButton.Show();
        }

        /// <summary>
        /// Giftable items get GiftToFriend when CanGift is true, or otherwise MoreGift when the
        /// item is owned with an amount above zero and collected; if neither holds they stay
        /// Hidden. AlwaysGiftable gives GiftForFree, and NeverGiftable gives Text. Any other type,
        /// or gift center off, gives Hide.
        /// </summary>
        private GiftButtonViewMode GetGiftViewMode(CollectionItemViewModel collectionViewModel)
        {
            var giftViewMode = GiftButtonViewMode.Hide;
            if (_supportsGiftCenter)
            {
                switch (collectionViewModel.ItemGiftType)
                {
                    case CollectionGiftType.Giftable:
                    {
                        if (collectionViewModel.CanGift())
                        {
                            giftViewMode = GiftButtonViewMode.GiftToFriend;
                        }
                        else if (collectionViewModel.ItemAmount > 0 && collectionViewModel.IsItemCollected)
                        {
                            giftViewMode = GiftButtonViewMode.MoreGift;
                        }

                        break;
                    }
                    case CollectionGiftType.AlwaysGiftable:
                    {
                        giftViewMode = GiftButtonViewMode.GiftForFree;
                        break;
                    }
                    case CollectionGiftType.NeverGiftable:
                    {
                        giftViewMode = GiftButtonViewMode.Text;
                        break;
                    }
                }
            }

            return giftViewMode;
        }

        /// <summary>
        /// With both buttons present, request goes Right and gift goes Left; a lone request or gift
        /// button is centred.
        /// </summary>
        private CollectionButtonPosition GetRequestButtonPosition(CollectionItemViewModel viewModel, GiftButtonViewMode giftViewMode)
        {
            if (RequestButtonAvailable(viewModel, giftViewMode))
            {
                return GiftButtonAvailable(giftViewMode)
                    ? CollectionButtonPosition.Right
                    : CollectionButtonPosition.Center;
            }

            return CollectionButtonPosition.None;
        }

        private CollectionButtonPosition GetGiftButtonPosition(CollectionItemViewModel viewModel, GiftButtonViewMode giftViewMode)
        {
            if (GiftButtonAvailable(giftViewMode))
            {
                return RequestButtonAvailable(viewModel, giftViewMode)
                    ? CollectionButtonPosition.Left
                    : CollectionButtonPosition.Center;
            }

            return CollectionButtonPosition.None;
        }

        /// <summary>
        /// If neither the request nor the gift button is shown, the pass button goes Left. If both
        /// are shown, or the gift button is only Text, it goes Right, and otherwise Center. For
        /// example, a NeverGiftable item that cannot be requested puts the pass button Right.
        /// </summary>
        private CollectionButtonPosition GetCollectionPassButtonPosition(CollectionItemViewModel viewModel, GiftButtonViewMode giftViewMode)
        {
            if (IsCollectionPassButtonAvailable() == false)
            {
                return CollectionButtonPosition.None;
            }

            var isRequestButtonAvailable = RequestButtonAvailable(viewModel, giftViewMode);
            var isGiftButtonAvailable = GiftButtonAvailable(giftViewMode);
            if (isRequestButtonAvailable == false && isGiftButtonAvailable == false)
            {
                return CollectionButtonPosition.Left;
            }

            return (isRequestButtonAvailable && isGiftButtonAvailable) || giftViewMode == GiftButtonViewMode.Text
                ? CollectionButtonPosition.Right
                : CollectionButtonPosition.Center;
        }

        /// <summary>
        /// A MoreGift state always hides the request button, whatever CanRequest returns.
        /// </summary>
        private bool RequestButtonAvailable(CollectionItemViewModel viewModel, GiftButtonViewMode giftViewMode)
        {
            return giftViewMode != GiftButtonViewMode.MoreGift
                   && viewModel.CanRequest()
                   && _supportsGiftCenter;
        }

        /// <summary>
        /// Text mode counts as shown, so it occupies a slot in the layouts above.
        /// </summary>
        private static bool GiftButtonAvailable(GiftButtonViewMode viewMode)
        {
            return viewMode != GiftButtonViewMode.Hide;
        }

        /// <summary>
        /// NotVisible always wins. Otherwise the button is laid out when passes remain or when it
        /// was disabled by a zero count.
        /// </summary>
        private bool IsCollectionPassButtonAvailable()
        {
            if (_collectionPassButtonState == CollectionPassButtonState.NotVisible)
            {
                return false;
            }

            return _collectionPassAmount > 0 || _isCollectionPassButtonDisabled;
        }

        private void ShowButtons()
        {
            SetButtonsVisibility(true);
        }

        private void HideButtons()
        {
            SetButtonsVisibility(false);
        }

        /// <summary>
        /// Toggles visibility separately from the Show and Hide calls made by SetData and
        /// HideAllButtons; preview mode uses it to suppress all three buttons.
        /// </summary>
        private void SetButtonsVisibility(bool isVisible)
        {
            _requestButton.SetVisibility(isVisible);
            _giftButton.SetVisibility(isVisible);
            _collectionPassButton.SetVisibility(isVisible);
        }

        private void UpdateTitle()
        {
            _title.ToState("update");
        }

        /// <summary>
        /// Works only for cells the table has created; it finds the cell by the current item's
        /// ItemId, so it needs an item to have been set.
        /// </summary>
        private bool TryGetCurrentTemplateView(out CollectionItemDescriptionTemplateView view)
        {
            return _tableNode.TryFindView<CollectionItemDescriptionTemplateView, CollectionItemViewModel>(model => model.ItemId == _collectionItemViewModel.ItemId, out view);
        }

        private CollectionItemViewModel GetCurrentViewModel()
        {
            return _tableNode.TryFindModel<CollectionItemViewModel>(x => x.ItemId == _collectionItemViewModel.ItemId, out var value)
                ? value
                : _collectionItemViewModel;
        }
    }
}
