/*
 * Pages through ingredients one at a time in a table whose columns are each one page wide, and
 * keeps the title and click subscriptions tied to the column in view. Initialize installs the cell
 * binding, places the scroll at the starting column and hands over the data. SetModel, and the end
 * of every scroll, then look up the visible cell view, move the click handlers onto it and refresh
 * the title. While a scroll runs, the table and arrow buttons are disabled. Clicks on the visible
 * cell are raised again as events that carry that column's ingredient, and the Block methods
 * forward to the same cell.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContentSystem.Scenes;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    internal class ChefIngredientInfoPopup : PopupViewBase<Unit>, IChefIngredientInfoPopup, ICancallable
    {
        private readonly ButtonNode _leftButton;
        private readonly ButtonNode _rightButton;
        private readonly AbstractTextRendererNode _titleText;
        private readonly ContainerNode _tableNodePlaceholder;
        private readonly PaginalScrollBehavior _scrollBehavior;
        private readonly Paginator _paginator;
        private readonly IChefIngredientInfoPopupBindingFactory _bindingFactory;

        /// <summary>
        /// This is the cell view of the visible column. TryFindView writes it through its out
        /// parameter, so it becomes null when no matching view is found, and the Block methods
        /// depend on it being set.
        /// </summary>
        private IChefIngredientInfoPopupScrollItemView _currentScrollView;

        protected readonly TableNode TableNode;

        /// <summary>
        /// The visible column comes from the horizontal offset, rounded down by integer division.
        /// For example, an offset of 960 with a column width of 480 gives column 2, row 0.
        /// </summary>
        private Index CurrentScrollItemIndex =>
            new Index(0, (int) TableNode.ContentOffset.X / TableNode.DefaultColumnWidth);

        #region IChefIngredientInfoPopup

        public event Action<IngredientModel> RequestClicked = arg => { };
        public event Action<IngredientModel> GiftClicked = arg => { };
        public event Action<IngredientModel> RequestFromFriendClicked = arg => { };

        /// <summary>
        /// This reads the table's data model at the visible index, so DataModel must already be set
        /// and that cell must hold an item view model.
        /// </summary>
        public ChefIngredientInfoPopupItemViewModel VisibleItemViewModel =>
            (ChefIngredientInfoPopupItemViewModel) TableNode.DataModel.Data(CurrentScrollItemIndex);

        public void Initialize(string scrollItemPath, string dishTemplatePath, int averageDishesCount,
            ChefIngredientInfoPopupTableModel tableModel,
            int initialColumnIndex)
        {
            // The order is binding, then scroll position, then model, so that when SetModel looks
            // up the visible cell the table already has its binding and its final offset.
            TableNode.Binding = _bindingFactory.Create(scrollItemPath, dishTemplatePath, averageDishesCount);

            // The starting offset is a whole number of columns. For example, column 3 with a width
            // of 480 starts at 1440.
            SetupScrollBehaviour(TableNode.DefaultColumnWidth * initialColumnIndex);

            SetModel(tableModel);
        }

        public void SetModel(ChefIngredientInfoPopupTableModel tableModel)
        {
            TableNode.DataModel = tableModel;

            // This runs before UpdateTitle, and both read VisibleItemViewModel from the model just
            // assigned.
            SetCurrentScrollItemView();
            UpdateTitle();
        }

        public IDisposable BlockRequestButton()
        {
            return _currentScrollView.BlockRequestButton();
        }

        public IDisposable BlockSendButton()
        {
            return _currentScrollView.BlockSendButton();
        }

        public IDisposable BlockRequestFromFriendButton()
        {
            return _currentScrollView.BlockRequestFromFriendButton();
        }

        #endregion

        public ChefIngredientInfoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IChefIngredientInfoPopupBindingFactory bindingFactory)
            : base(rootNode, contentManager)
        {
            _bindingFactory = bindingFactory;

            _titleText = rootNode.FindById<AbstractTextRendererNode>("tf_title");

            var closeButton = rootNode.FindById<ButtonNode>("close_btn");
            HandleCloseButton(closeButton);

            _rightButton = rootNode.FindById<ButtonNode>("btn_right");
            // The arrow buttons only ask the scroll behavior to move one page. The cell view is
            // rebound later, in OnScrollFinished.
            _rightButton.Clicked += () =>
            {
                _scrollBehavior.Next();
            };

            _leftButton = rootNode.FindById<ButtonNode>("btn_left");
            _leftButton.Clicked += () =>
            {
                _scrollBehavior.Previous();
            };

            _tableNodePlaceholder = rootNode.FindById<ContainerNode>("content_plc");

            TableNode = new TableNode(Game) { BoundingRect = _tableNodePlaceholder.BoundingRect };
            // Each column is as wide as the placeholder, so one column fills the visible area and
            // one page equals one column.
            TableNode.DefaultColumnWidth = _tableNodePlaceholder.BoundingRect.Width;
            _tableNodePlaceholder.AddChild(TableNode);

            _paginator = new Paginator();
            // The same paginator is reset to the starting offset in SetupScrollBehaviour.
            _scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), _paginator, new IgnoreSwipeHandler(), 500);

            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;

            // The offset starts at zero, and SetupScrollBehaviour later moves it to the requested
            // column.
            TableNode.ContentOffset = Vector2D.Zero;
        }

        private void OnCurrentScrollItemViewSet()
        {
            _currentScrollView.AnimateBadges();

            if (TableNode.TryFindView((ChefIngredientInfoPopupItemViewModel m) =>
                m.IngredientModel.Id == VisibleItemViewModel.IngredientModel.Id, out IChefIngredientInfoPopupScrollItemView itemView))
            {
                // The tooltip shows at most once per item view model, because TooltipShowed is set
                // before it is shown. It also needs auto-show turned on and a tradable ingredient.
                if (VisibleItemViewModel.GiftingLimitations.AutoShowTooltip
                    && !VisibleItemViewModel.GiftingLimitations.TooltipShowed
                    && VisibleItemViewModel.IngredientModel.IsTradable)
                {
                    VisibleItemViewModel.GiftingLimitations.TooltipShowed = true;
                    itemView.ShowGiftingLimitationsTooltip();
                }
            }
        }

        private void SetupScrollBehaviour(int offset)
        {
            // The paginator and the content offset get the same value before the behavior is
            // attached, so the first page step starts from the chosen column.
            _paginator.Reset(offset);
            TableNode.ContentOffset = new Vector2D(offset, 0);
            TableNode.ScrollBehaviour = _scrollBehavior;
        }

        private void OnScrollStarted()
        {
            // Disabling the table and both arrows blocks further input until OnScrollFinished
            // restores the Normal state.
            SetComponentsWidgetState(WidgetState.Disabled);
        }

        private void OnScrollFinished()
        {
            SetComponentsWidgetState(WidgetState.Normal);

            SetCurrentScrollItemView();
            UpdateTitle();
        }

        private void OnGiftClicked()
        {
            GiftClicked(VisibleItemViewModel.IngredientModel);
        }

        private void OnRequestClicked()
        {
            RequestClicked(VisibleItemViewModel.IngredientModel);
        }

        private void UpdateTitle()
        {
            _titleText.SetText(VisibleItemViewModel.IngredientModel.Name);
        }

        private void SetCurrentScrollItemView()
        {
            // The request and gift handlers come off the old view first, so a view scrolled away
            // stops raising events here. The request-from-friend handler is moved separately
            // inside TryFindView.
            if (_currentScrollView != null)
            {
                _currentScrollView.RequestClicked -= OnRequestClicked;
                _currentScrollView.GiftClicked -= OnGiftClicked;
            }

            if (TryFindView(m =>
                m.IngredientModel.Id == VisibleItemViewModel.IngredientModel.Id, out _currentScrollView))
            {
                _currentScrollView.RequestClicked += OnRequestClicked;
                _currentScrollView.GiftClicked += OnGiftClicked;

                OnCurrentScrollItemViewSet();
            }
        }

        /// <summary>
        /// This also moves the RequestFromFriendClicked subscription from the previous view to the
        /// one found, and it writes the result straight into _currentScrollView. Since callers pass
        /// that same field as the out argument, a failed search leaves it null.
        /// </summary>
        private bool TryFindView(Func<ChefIngredientInfoPopupItemViewModel, bool> predicate, out IChefIngredientInfoPopupScrollItemView view)
        {
            if (_currentScrollView != null)
            {
                _currentScrollView.RequestFromFriendClicked -= OnRequestFromFriendClicked;
            }

            if (TableNode.TryFindView(predicate, out _currentScrollView))
            {
                _currentScrollView.RequestFromFriendClicked += OnRequestFromFriendClicked;
                view = _currentScrollView;
                return true;
            }

            view = null;
            return false;
        }

        private void SetComponentsWidgetState(WidgetState state)
        {
            TableNode.WidgetState = state;
            _leftButton.WidgetState = state;
            _rightButton.WidgetState = state;
        }

        private void OnRequestFromFriendClicked()
        {
            RequestFromFriendClicked(VisibleItemViewModel.IngredientModel);
        }

        protected override void OnDispose()
        {
            _tableNodePlaceholder.RemoveChild(TableNode);
            _scrollBehavior.DisposeIfNotNull();

            base.OnDispose();
        }
    }
}
