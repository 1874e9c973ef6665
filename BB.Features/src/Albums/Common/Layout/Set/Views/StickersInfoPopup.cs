/*
 * Runs a popup that pages sideways through a table of sticker info cells and, for the current
 * sticker, sets the action button's state and the tooltip text. A caller needs to call SetOptions
 * before anything shows a sticker, because GetButtonState and SetTooltipText read _options. It
 * also needs InitializeStickerInfosTable for cell sizes and binding, then SetInitialColumn to
 * build the paginated scrolling, then SetInitialData. The arrow buttons scroll the table and raise
 * NextClicked or PreviousClicked. While a scroll runs, the arrows are disabled and the button
 * animates out; when the scroll finishes, the button animates back in for the view model last
 * stored by SetData.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
    internal class StickersInfoPopup : Popup<Unit>, IStickersInfoPopup
    {
        /// <summary>
        /// Passed to PaginalScrollBehavior as its scroll duration.
        /// </summary>
        private const int ScrollDuration = 500;
        /// <summary>
        /// Button state used when options are view-only or the sticker is not tradable.
        /// </summary>
        private const string NotAvailableState = "not_available";

        private readonly IStickerInfoPopupResourceProvider _resourceProvider;
        private readonly IAlbumBindingFactory _albumBindingFactory;

        private readonly ButtonNode _leftButton;
        private readonly ButtonNode _rightButton;
        private readonly ContainerNode _tableNodePlaceholder;
        private readonly TableNode _tableNode;
        private readonly IControlComponentHolder _buttonAnimationControl;
        private readonly ButtonNode _button;
        private readonly WidgetNode _touchContainer;
        private readonly ContainerNode _tooltipPlaceholder;
        private readonly StickerInfoTooltip _tooltip;
        private readonly AbstractTextRendererNode _requestExpirationText;
        private readonly AbstractTextRendererNode _giftExpirationText;
        private readonly AbstractTextRendererNode _titleText;

        /// <summary>
        /// Both are created in SetInitialColumn and stay null until then, so the arrow handlers and
        /// OnDispose depend on that call having run.
        /// </summary>
        private IPaginator _paginator;
        private PaginalScrollBehavior _scrollBehavior;
        /// <summary>
        /// Last model given to SetInitialData or SetData; Invalidate and OnScrollFinished show it
        /// again.
        /// </summary>
        private StickerViewModel _viewModel;
        /// <summary>
        /// Null until SetOptions runs, and every Show path reads it.
        /// </summary>
        private StickerInfoOptions _options;

        /// <summary>
        /// Empty delegates as initial values let the handlers call Invoke with no null check, even
        /// with no subscribers.
        /// </summary>
        public event Action NextClicked = () => { };
        public event Action PreviousClicked = () => { };

        public StickersInfoPopup(
            ContainerNode rootNode,
            IUiFactory uiFactory,
            IHierarchicContentManager contentManager,
            IStickerInfoPopupResourceProvider resourceProvider,
            IAlbumBindingFactory albumBindingFactory) : base(rootNode, contentManager)
        {
            _resourceProvider = resourceProvider;
            _albumBindingFactory = albumBindingFactory;

            var closeButton = rootNode.FindById<ButtonNode>("button_close");
            HandleCloseButton(closeButton);

            _leftButton = rootNode.FindById<ButtonNode>("button_left");
            _leftButton.Clicked += LeftButtonOnClicked;
            _rightButton = rootNode.FindById<ButtonNode>("button_right");
            _rightButton.Clicked += RightButtonOnClicked;

            _tableNodePlaceholder = rootNode.FindById<ContainerNode>("container");
            // The table is built in code with the placeholder's bounds and added as its child, so
            // its cell sizes are derived from the placeholder area.
            _tableNode = new TableNode(Game)
            {
                BoundingRect = _tableNodePlaceholder.BoundingRect
            };
            _tableNodePlaceholder.AddChild(_tableNode);

            _titleText = rootNode.FindById<AbstractTextRendererNode>("tf_title");

            var buttonAnim = rootNode.FindById<ContainerNode>("button_anim");
            // The same id is looked up twice: once as a container to reach the inner button, and
            // once as the control holder whose states drive the appear and disappear animation.
            _buttonAnimationControl = rootNode.FindById<IControlComponentHolder>("button_anim");
            _button = buttonAnim.FindById<ButtonNode>("button");
            HandleCloseButton(_button, Unit.Nothing);

            _touchContainer = rootNode.FindById<WidgetNode>("touch_cont");
            _tooltipPlaceholder = rootNode.FindById<ContainerNode>("tooltip_placeholder");
            _touchContainer.EventOccured += TouchContainerOnEventOccured;
            // The tooltip is created once from the provider's resource path and later shown inside
            // the tooltip placeholder.
            _tooltip = uiFactory.Create<StickerInfoTooltip>(_resourceProvider.TooltipResourcePath);

            _requestExpirationText = rootNode.FindById<AbstractTextRendererNode>("tf_time_request");
            _giftExpirationText = rootNode.FindById<AbstractTextRendererNode>("tf_time_gift");
        }

        /// <summary>
        /// The button state comes from the options and the sticker, while the effect only picks
        /// "anim_appear" or "default" for the animation holder.
        /// </summary>
        public void Show(StickerViewModel viewModel, AppearanceEffect effect)
        {
            var state = GetButtonState(viewModel);
            ShowButton(state, effect);
            SetTooltipText(viewModel);
        }

        public void SetOptions(StickerInfoOptions options)
        {
            _options = options;
        }

        public void Hide()
        {
            StateUtils.ToState(_buttonAnimationControl, "anim_disappear");
        }

        public IDataModel StickerInfosDataModel { set => _tableNode.DataModel = value; }

        public void SetRequestExpirationDate(TimeSpan timeSpan)
        {
            _requestExpirationText.SetText(_resourceProvider.GetFormattedRequestExpirationText(timeSpan));
        }

        public void SetGiftExpirationDate(TimeSpan timeSpan)
        {
            _giftExpirationText.SetText(_resourceProvider.GetFormattedGiftExpiration(timeSpan));
        }

        /// <summary>
        /// Only Unsrcollable changes anything, by hiding both arrows; other values never unhide
        /// them.
        /// </summary>
        public StickerInfoPopupMode Mode
        {
            set
            {
                if (value == StickerInfoPopupMode.Unsrcollable)
                {
                    _leftButton.Hidden = true;
                    _rightButton.Hidden = true;
                }
            }
        }

        public void SetInitialColumn(int column)
        {
            // Pages are addressed by pixel offset, e.g. column 3 with a column width of 120 gives
            // 360.
            var offset = column * _tableNode.DefaultColumnWidth;
            _paginator = new Paginator(offset);
            // The scroll behavior is driven by the frame pulse of the popup content and is
            // attached to the table below.
            _scrollBehavior = new PaginalScrollBehavior(NodeUtils.GetFramePulse(Content), _paginator, new IgnoreSwipeHandler(), ScrollDuration);
            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;
            _tableNode.ScrollBehaviour = _scrollBehavior;
            // The table is placed directly at that offset so it opens on the requested column.
            _tableNode.ContentOffset = new Vector2D(offset, 0);
        }

        public void SetInitialData(StickerViewModel viewModel)
        {
            // Unlike SetData, this shows the button right away with no animation.
            _viewModel = viewModel;
            SetTitle(viewModel.Title);
            Show(viewModel, AppearanceEffect.Static);
        }

        public void SetData(StickerViewModel viewModel)
        {
            // Only the title changes here; the button follows once a scroll finishes or Invalidate
            // is called.
            SetTitle(viewModel.Title);
            _viewModel = viewModel;
        }

        public void Invalidate()
        {
            Show(_viewModel, AppearanceEffect.Static);
        }

        public void InitializeStickerInfosTable(int columns, int rows, int initialCapacity, StickerViewElementsVisualizationConfig viewConfig)
        {
            // Cells split the table evenly, e.g. a width of 600 with 5 columns gives 120 per
            // column; SetInitialColumn reads this width, so this call needs to come first.
            _tableNode.DefaultColumnWidth = _tableNode.BoundingRect.Width / columns;
            _tableNode.DefaultRowHeight = _tableNode.BoundingRect.Height / rows;

            // The template placeholder's size, the table area's size and the capacity are handed
            // to the binding factory, which builds the cell binding.
            var templateNode = _rootNode.FindById<AbstractNode>(StickersTable.StickerTemplatePlaceholderId);
            _tableNode.Binding = _albumBindingFactory.CreateStickerInfo(
                viewConfig,
                templateNode.BoundingRect.Size(),
                _tableNodePlaceholder.BoundingRect.Size(),
                initialCapacity);
        }

        protected override void OnDispose()
        {
            // The table is detached with KeepAlive and then disposed explicitly, together with the
            // scroll behavior and tooltip it created.
            _tableNodePlaceholder.RemoveChild(_tableNode, ComponentRemoveMode.KeepAlive);
            _tableNode.Dispose();
            _scrollBehavior.Dispose();
            _tooltip.Dispose();

            base.OnDispose();
        }

        private void TouchContainerOnEventOccured(WidgetNode widgetNode, Event @event)
        {
            // Only a touch released inside the container opens the tooltip; a release outside it
            // is ignored.
            if (@event is UpEvent upEvent && _touchContainer.IsInPoint(upEvent.UpTouch.Location))
            {
                _tooltip.Show(_tooltipPlaceholder);
            }
        }

        private void LeftButtonOnClicked()
        {
            _scrollBehavior.Previous();
            PreviousClicked.Invoke();
        }

        private void RightButtonOnClicked()
        {
            _scrollBehavior.Next();
            NextClicked.Invoke();
        }

        private void OnScrollStarted()
        {
            // The arrows stay disabled until OnScrollFinished turns them back on, so no new scroll
            // can start mid-animation.
            DisableNavigationButtons();
            Hide();
        }

        private void OnScrollFinished()
        {
            EnableNavigationButtons();
            Show(_viewModel, AppearanceEffect.Animated);
        }

        private void SetTooltipText(StickerViewModel viewModel)
        {
            // The tooltip text is only set when trading inflow is off; otherwise it keeps whatever
            // it showed before. An amount of exactly 1 picks ShowMoreThanOneText, and any other
            // amount, including 0, picks ShowNotGiftableText.
            if (!_options.IsTradingInflowEnabled)
            {
                if (viewModel.Amount == 1)
                {
                    _tooltip.ShowMoreThanOneText();
                }
                else
                {
                    _tooltip.ShowNotGiftableText();
                }
            }
        }

        private string GetButtonState(StickerViewModel viewModel)
        {
            // View-only overrides every other option and sticker value.
            if (_options.IsViewOnly)
            {
                return NotAvailableState;
            }

            var state = NotAvailableState;
            // With trading inflow on, a tradable sticker's amount selects the state. For example,
            // amount 0 gives "up1" if CanRequest is set and "request_waiting" if not, while amount
            // 4 gives "up" if CanGift is set and "gift_waiting" if not.
            if (_options.IsTradingInflowEnabled)
            {
                if (viewModel.IsTradable)
                {
                    switch (viewModel.Amount)
                    {
                        case 0:
                            state = _options.CanRequest ? "up1" : "request_waiting";
                            break;
                        case 1:
                            state = "dis_gift_must";
                            break;
                        default:
                            state = _options.CanGift ? "up" : "gift_waiting";
                            break;
                    }
                }
            }
            else
            {
                // With trading inflow off, a tradable sticker gets a disabled variant by amount; a
                // non-tradable sticker keeps "not_available" on both branches.
                if (viewModel.IsTradable)
                {
                    switch (viewModel.Amount)
                    {
                        case 0:
                            state = "dis_request";
                            break;
                        case 1:
                            state = "dis_gift_must";
                            break;
                        default:
                            state = "dis_gift";
                            break;
                    }
                }
            }

            return state;
        }

        private void ShowButton(string state, AppearanceEffect effect)
        {
            // The button's own state is set before the animation holder's state changes.
            StateUtils.ToState(_button, state);
            StateUtils.ToState(_buttonAnimationControl,
                effect == AppearanceEffect.Animated
                    ? "anim_appear"
                    : "default");
        }

        private void SetTitle(string title)
        {
            _titleText.SetText(title);
        }

        /// <summary>
        /// Called when a scroll finishes, undoing DisableNavigationButtons.
        /// </summary>
        private void EnableNavigationButtons()
        {
            _leftButton.WidgetState = WidgetState.Enabled;
            _rightButton.WidgetState = WidgetState.Enabled;
        }

        private void DisableNavigationButtons()
        {
            _leftButton.WidgetState = WidgetState.Disabled;
            _rightButton.WidgetState = WidgetState.Disabled;
        }
    }
}
