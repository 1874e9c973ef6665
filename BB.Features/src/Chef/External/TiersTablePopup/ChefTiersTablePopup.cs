/*
 * Popup that lays tier items out as one horizontal row of columns, each as wide as the view, and
 * pages through them with left and right buttons. Initialize binds the column view factory, sets
 * the scroll to the starting tier, and then assigns the data model. FocusOnTier can later jump to
 * another tier. A paginal scroll behaviour moves the table through a shared paginator, whose page
 * limits decide whether each arrow is active or locked. While a scroll runs, the table and both
 * arrows are raised, and they return to normal when it ends.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersTablePopup : Popup<Unit>, IChefTiersTablePopup
    {
        private readonly IUiFactory _uiFactory;
        private readonly TableNode _tableNode;
        private readonly ButtonNode _leftButton;
        private readonly ButtonNode _rightButton;
        private readonly ContainerNode _tableNodePlaceholder;
        private readonly PaginalScrollBehavior _scrollBehavior;
        private readonly Paginator _paginator;
        private readonly IControlComponentHolder _popupStates;
        
        public ChefTiersTablePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");            
            ButtonNode closeButton = rootNode.FindByIdAndVerify<ButtonNode>("close_btn");
            HandleCloseButton(closeButton);
            
            _rightButton = rootNode.FindByIdAndVerify<ButtonNode>("btn_right");
            // The lambdas read _scrollBehavior at click time, because the field is only assigned
            // further down in the constructor.
            _rightButton.Clicked += () => _scrollBehavior.Next();
            
            _leftButton = rootNode.FindByIdAndVerify<ButtonNode>("btn_left");
            _leftButton.Clicked += () => _scrollBehavior.Previous();
            
            _tableNodePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content_plc");
            _tableNode = new TableNode(Game)
                {BoundingRect = _tableNodePlaceholder.BoundingRect, DefaultColumnResizeMode = ResizeMode.Unlimited};
            // Each column is exactly as wide as the placeholder, so one tier fills the view, and
            // an offset of width times index lands on that tier.
            _tableNode.DefaultColumnWidth = _tableNodePlaceholder.BoundingRect.Width;
            _tableNodePlaceholder.AddChild(_tableNode);

            _paginator = new Paginator();
            _scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), _paginator, new IgnoreSwipeHandler());
            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;
            
            _tableNode.ContentOffset = Vector2D.Zero;
        }

        public void Initialize(ChefTiersTableModel model, string cellItemPath, string benefitItemPath, string tierItemPath)
        {
            var viewModel = new ChefTiersTablePopupViewModel(model);
            
            // Each column view is created from the cell path and immediately given its benefit row
            // binding, with 2 as the view count for this entry.
            _tableNode.Binding = new TableNodeBindingBuilder()
                .Add<ChefTierItemViewModel, ChefTiersMapPopupScrollItemView>(
                    () => _uiFactory.Create<ChefTiersMapPopupScrollItemView>(cellItemPath).WithBenefitItemPath(benefitItemPath), 2)
                .Build();
            
            // With a 600-wide placeholder and an initial tier index of 3, the starting offset is
            // 1800.
            SetupScrollBehaviour(_tableNode.DefaultColumnWidth * viewModel.InitialTierIndex);
            _tableNode.DataModel = viewModel.TableDataModel;
        }

        public void FocusOnTier(int tierIndex)
        {
            SetupScrollBehaviour(_tableNode.DefaultColumnWidth * tierIndex);
            // Unlike Initialize, this refreshes the arrow states right away against the reset
            // paginator.
            UpdateScrollButtonsLockedState();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override CancelResult OnBackButton()
        {
            DoClose(Unit.Nothing);
            return CancelResult.Canceled;
        }

        protected override void OnDispose()
        {
            // The table is detached from the placeholder before the scroll behaviour it uses is
            // disposed.
            _tableNodePlaceholder.RemoveChild(_tableNode);
            _scrollBehavior.DisposeIfNotNull();
            base.OnDispose();
        }

        private void SetupScrollBehaviour(int offset)
        {
            // The paginator and the visible offset get the same value so the page bounds match
            // what is shown, and the behaviour is assigned after both.
            _paginator.Reset(offset);
            _tableNode.ContentOffset = new Vector2D(offset, 0);
            _tableNode.ScrollBehaviour = _scrollBehavior;
        }

        private void OnScrollStarted()
        {
            SetComponentsWidgetState(WidgetState.PositionUp);
        }
        
        private void OnScrollFinished()
        {
            SetComponentsWidgetState(WidgetState.Normal);            
            UpdateScrollButtonsLockedState();
        }

        private void SetComponentsWidgetState(WidgetState state)
        {
            _tableNode.WidgetState = state;
            _leftButton.WidgetState = state;
            _rightButton.WidgetState = state;
        }

        private void UpdateScrollButtonsLockedState()
        {
            // Each arrow is up while the paginator has a page in that direction and locked
            // otherwise, so the left arrow is locked on the first page.
            _leftButton.ToState(_paginator.CanShowPrevious ? "up" : "locked");
            _rightButton.ToState(_paginator.CanShowNext ? "up" : "locked");
        }
    }
}
