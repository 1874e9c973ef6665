/*
 * Shows ingredient planting pages in a one-row table where each column is one page as wide as the
 * "content_plc" placeholder. Left and right buttons page through the items with a paginal scroll
 * behaviour. While a scroll runs, the table and both buttons are disabled; when it ends, the title
 * and arrow states are refreshed from the visible column. Initialize must run before
 * UpdateDataModel so the scroll offset is set before the arrow states are computed. Plant clicks
 * from each item view model are forwarded through ButtonClicked.
 */
using System;
using System.Collections.Generic;

using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.Utils;

using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup.PlantingContentTableComponent
{
    internal class ChefGardenIngredientInfoPlantingContentTableComponent : ContentViewBase, IChefGardenIngredientInfoPlantingContentTableComponent
    {
        private readonly TableNode _tableNode;
        private readonly AbstractButtonNode _leftButton;
        private readonly AbstractButtonNode _rightButton;
        private readonly PaginalScrollBehavior _scrollBehavior;
        private readonly Paginator _paginator;
        private readonly AbstractTextRendererNode _titleText;
        /// <summary>
        /// Holds the forwarding subscriptions to each view model's PlantButtonClicked, released in
        /// OnDispose.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        /// <summary>
        /// Starts as a no-op handler, so Invoke never hits a null delegate.
        /// </summary>
        public event Action<ChefGardenSeed> ButtonClicked = _ => { };
        /// <summary>
        /// Index of the last item; 0 means a single item.
        /// </summary>
        private int _maxTableColumnIndex;

        public ChefGardenIngredientInfoPlantingContentTableComponent(ContainerNode rootNode)
        {
            _rightButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_right");
            // The lambdas read _scrollBehavior when clicked, so assigning it later in the
            // constructor is enough.
            _rightButton.Clicked += () => _scrollBehavior.Next();
            _leftButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_left");
            _leftButton.Clicked += () => _scrollBehavior.Previous();

            _titleText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_title");
            var contentPlc = rootNode.FindById<ContainerNode>("content_plc");
            // Column width equals the placeholder width, so exactly one item is visible at a time.
            _tableNode = new TableNode(rootNode.Game, columnsCount: 0)
            {
                BoundingRect = contentPlc.BoundingRect,
                DefaultColumnWidth = contentPlc.BoundingRect.Width
            };

            _paginator = new Paginator();
            _scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), _paginator, new IgnoreSwipeHandler());
            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;
        }

        public override ContainerNode Content => _tableNode;

        /// <summary>
        /// Integer division of the horizontal offset by the column width, e.g. an offset of 600
        /// with 300-wide columns gives column 2.
        /// </summary>
        private Index CurrentScrollItemIndex => new Index(0, (int) _tableNode.ContentOffset.X / _tableNode.DefaultColumnWidth);
        private ChefGardenIngredientInfoPlantingContentViewModel VisibleItemViewModel => (ChefGardenIngredientInfoPlantingContentViewModel) _tableNode.DataModel.Data(CurrentScrollItemIndex);

        /// <summary>
        /// Sets the starting page as a pixel offset, e.g. column 2 with a 300-wide column starts at
        /// 600.
        /// </summary>
        public void Initialize(IDataViewBinding binding, int initialColumnIndex)
        {
            _tableNode.Binding = binding;
            SetupScrollBehaviour(_tableNode.DefaultColumnWidth * initialColumnIndex);
        }

        public void UpdateDataModel(IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> viewModels)
        {
            _tableNode.DataModel = new ChefGardenIngredientInfoPlantingContentTableViewModel(viewModels);
            _maxTableColumnIndex = viewModels.Count - 1;
            // Each item's plant clicks are forwarded through ButtonClicked.
            viewModels.ForEach(SubscribePopupPlantClicked);

            UpdateArrowKeys();
        }

        protected override void OnDispose()
        {
            _subscriptions.ForEach(subscription => subscription.Dispose());
            _subscriptions.Clear();
            base.OnDispose();
        }

        private void SubscribePopupPlantClicked(ChefGardenIngredientInfoPlantingContentViewModel viewModel) =>
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ChefGardenSeed>(a => viewModel.PlantButtonClicked += a,
                                                                                       a => viewModel.PlantButtonClicked -= a,
                                                                                       seed => ButtonClicked.Invoke(seed)));

        private void SetupScrollBehaviour(int offset)
        {
            // The paginator and the table's offset are set to the same value before the behaviour
            // is attached, so they agree on the starting page.
            _paginator.Reset(offset);
            _tableNode.ContentOffset = new Vector2D(offset, 0f);
            _tableNode.ScrollBehaviour = _scrollBehavior;
        }

        /// <summary>
        /// Blocks input on the table and arrows until the scroll finishes.
        /// </summary>
        private void OnScrollStarted() => SetComponentsWidgetState(WidgetState.Disabled);

        private void OnScrollFinished()
        {
            SetComponentsWidgetState(WidgetState.Normal);
            _titleText.SetText(VisibleItemViewModel.Ingredient.Name);
            UpdateArrowKeys();
        }

        /// <summary>
        /// With three items, column 0 locks left, column 1 leaves both active, and column 2 locks
        /// right; a single item hides both arrows.
        /// </summary>
        private void UpdateArrowKeys()
        {
            if (_maxTableColumnIndex == 0)
            {
                _leftButton.ToState("empty");
                _rightButton.ToState("empty");
            }
            else if (CurrentScrollItemIndex.Column == 0)
            {
                _leftButton.ToState("locked");
                _rightButton.ToState("up");
            }
            else if (CurrentScrollItemIndex.Column < _maxTableColumnIndex)
            {
                _leftButton.ToState("up");
                _rightButton.ToState("up");
            }
            else
            {
                _leftButton.ToState("up");
                _rightButton.ToState("locked");
            }
        }

        private void SetComponentsWidgetState(WidgetState state)
        {
            _tableNode.WidgetState = state;
            _leftButton.WidgetState = state;
            _rightButton.WidgetState = state;
        }
    }
}
