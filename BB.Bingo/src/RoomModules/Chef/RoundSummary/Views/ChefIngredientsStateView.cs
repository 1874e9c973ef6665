/*
 * Builds and animates the round-summary panel that lists won chef ingredients. ConfigureAsync must
 * run first. It uses the reward count to choose big or small tiles and whether scrolling is
 * needed, adds a scroll area inside the item container, and fills it row by row with factory-made
 * views whose layers are moved onto sized placeholders. ShowIngredientsAsync, ScrollAsync and
 * HideIngredientsAsync then work on the views and scroll area kept in fields, and button clicks
 * are forwarded as events. OnDispose releases the layer bindings, then the views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Features.Chef.External.RoomModule.RoundSummary;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Chef.RoundSummary.Views
{
    [SceneResource("builtin/bingo/round_summary", "ingredients_win.object")]
    internal partial class ChefIngredientsStateView : RoundSummaryStateViewBase, IChefIngredientsStateView
    {
        /// <summary>
        /// More than 4 rewards switches to small tiles at 3 per row, and more than 6 turns
        /// scrolling on. For example, 5 rewards gives small tiles, 2 rows and no scroll, while 7
        /// rewards gives small tiles, 3 rows and a scroll.
        /// </summary>
        private const int MaxCountOfBigItems = 4;
        private const int MaxCountWithoutScroll = 6;
        private const int ItemsPerRowBig = 2;
        private const int ItemsPerRowSmall = 3;
        /// <summary>
        /// Used as an inclusive bound in ShowIngredientsAsync, so indices 0 through 9 get the
        /// delayed show and later ones appear instantly.
        /// </summary>
        private const int MaxVisibleItemsCount = 9;

        private readonly IRoundSummaryChefIngredientRewardsFactory _chefIngredientRewardsFactory;
        /// <summary>
        /// Filled in reward order by CreateIngredientAsync, and a view's position here becomes its
        /// show delay index.
        /// </summary>
        private readonly List<IChefIngredientSummaryView> _ingredientViews;
        /// <summary>
        /// Holds one binding per ingredient from ExtractLayersTo; OnDispose disposes these before
        /// the views.
        /// </summary>
        private readonly List<IDisposable> _ingredientsLayersDisposables;

        private ScrollAreaNode _scrollAreaNode;
        /// <summary>
        /// Written by ConfigureAsync and read by row building and ScrollAsync; it stays false until
        /// ConfigureAsync runs.
        /// </summary>
        private bool _scrollNeeded;

        public ChefIngredientsStateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRoundSummaryChefIngredientRewardsFactory chefIngredientRewardsFactory) : base(rootNode, contentManager)
        {
            _chefIngredientRewardsFactory = chefIngredientRewardsFactory;

            // The button fields are assigned only in InitializeComponents, so that must already
            // have run during base construction.
            _collect_only_btn.Clicked += OnCollectButtonClicked;
            _collect_share_btn.Clicked += OnShareButtonClicked;

            _ingredientViews = new List<IChefIngredientSummaryView>();
            _ingredientsLayersDisposables = new List<IDisposable>();
        }

        /// <summary>
        /// The empty delegates let the click handlers invoke these without a null check.
        /// </summary>
        public event Action CollectButtonClicked = delegate { };
        public event Action ShareButtonClicked = delegate { };

        public async Task ConfigureAsync(IReadOnlyCollection<RewardModel> rewards)
        {
            var rewardsCount = rewards.Count;
            var rewardsCollection = rewards.ToArray();
            
            // Tracing 7 rewards: smallItems is true, scrolling is needed, itemsPerRow is 3 and
            // rows is 3.
            bool smallItems = rewardsCount > MaxCountOfBigItems;

            _scrollNeeded = rewardsCount > MaxCountWithoutScroll;

            int itemsPerRow = smallItems ? ItemsPerRowSmall : ItemsPerRowBig;

            int rows = GetRowsCount(rewardsCount, itemsPerRow);

            var ingredientSize = GetIngredientSize(smallItems);
            // Row size depends only on scrolling, not on tile size, so 5 or 6 small tiles sit in
            // the big layout rows.
            var rowLayoutSize = GetLayoutSize(_scrollNeeded);
            // When scrolling, the height grows with the row count; otherwise the content exactly
            // fills the viewport.
            var contentSize = GetContentSize(_scrollNeeded, rows);

            var viewportArea = _item_won_container.BoundingRect;
            
            // Enters the clip_start state when scrolling; ScrollAsync later switches it to clip.
            _ingredients_node.ToState(_scrollNeeded? "clip_start" : "no_clip"); 

            _scrollAreaNode = new ScrollAreaNode(Game, contentSize)
                              {
                                  BoundingRect = viewportArea
                              };
            _scrollAreaNode.ViewportSize = viewportArea.Size();
            
            if (_scrollNeeded)
            {
                _scrollAreaNode.VerticalBar = _scroll_bar;
            }

            // The scroll bar's container is hidden when the bar is not attached as the vertical
            // bar.
            _scroll_bar_mc.Hidden = !_scrollNeeded;
            
            _item_won_container.AddChild(_scrollAreaNode);

            // Input stays blocked until ScrollAsync finishes scrolling; when no scroll is needed,
            // it is never unblocked.
            SetScrollerLock(locked: true);

            // A cancelled factory result throws from here and out of ConfigureAsync.
            await CreateScrollerContentAsync(rows, itemsPerRow, contentSize, rowLayoutSize, ingredientSize, rewardsCollection);
        }

        public Task ShowIngredientsAsync()
        {
            // Not awaited, so the returned task covers only the ingredient animations.
            Ingredients_win_Show_Async();

            var tasks = new List<Task>();

            for (int i = 0; i < _ingredientViews.Count; i++)
            {
                var ingredient = _ingredientViews[i];

                if (i <= MaxVisibleItemsCount)
                {
                    // The loop index is passed as the delay step, so the stagger follows reward
                    // order.
                    tasks.Add(ingredient.ShowWithDelayAsync(i));
                }
                else
                {
                    ingredient.ShowInstant();
                }
            }

            // With no views, the task list is empty and WhenAll completes at once.
            return Task.WhenAll(tasks);
        }

        public Task HideIngredientsAsync()
        {
            var hideIngridientsTasks = new List<Task>(_ingredientViews.Count);
            foreach (var ingredient in _ingredientViews)
            {
                // Every hide is started before any is awaited, so all ingredients hide together.
                hideIngridientsTasks.Add(ingredient.HideAsync());
            }

            return Task.WhenAll(hideIngridientsTasks);
        }

        public async Task ScrollAsync()
        {
            if (_scrollNeeded)
            {
                _ingredients_node.ToState("clip");
                // Scrolls to the bottom, at an offset of content height minus viewport height. For
                // example, 3 rows of 200 in a 400-high viewport gives an offset of 200.
                await new ChefAnimateScrollAction(
                        _scrollAreaNode, 
                        new Vector2D(0, _scrollAreaNode.ContentSize.Height - _scrollAreaNode.ViewportSize.Height),
                        500,
                        Vector2D.LinearInterpolationDelegate)
                    .StartActionAsync(FramePulse);
                // Input is unblocked only after the scroll animation has finished.
                SetScrollerLock(locked: false);
            }
        }

        public Task ShowShareButtonsAsync()
        {
            return Collect_share_BtnsShow_Async();
        }

        public Task HideShareButtonAsync()
        {
            // Sends hide to the whole ingredients window, not just the buttons.
            return Ingredients_win_Hide_Async();
        }

        // The share state calls the forms with a token; this view's animations take none.
        public Task ShowShareButtonsAsync(System.Threading.CancellationToken token) => ShowShareButtonsAsync();

        /// <summary>
        /// The token is ignored, as in the overload above.
        /// </summary>
        public Task HideShareButtonAsync(System.Threading.CancellationToken token) => HideShareButtonAsync();

        protected override void OnDispose()
        {
            _collect_only_btn.Clicked -= OnCollectButtonClicked;
            _collect_share_btn.Clicked -= OnShareButtonClicked;

            // Layer bindings are disposed before the views they were taken from.
            _ingredientsLayersDisposables.DisposeAll();
            _ingredientViews.DisposeAll();

            base.OnDispose();
        }

        private void OnShareButtonClicked()
        {
            ShareButtonClicked();
        }

        private void OnCollectButtonClicked()
        {
            CollectButtonClicked();
        }

        private static int GetRowsCount(int itemsCount, int itemsPerRow)
        {
            // Rounds up, so 7 items at 3 per row gives 3 rows; 0 items gives 0 rows and no content
            // rows.
            return (int)Math.Ceiling((float)itemsCount / (float)itemsPerRow);
        }

        private void SetScrollerLock(bool locked)
        {
            // Both the area and its bar are toggled together, so dragging the bar cannot scroll
            // while the area is locked.
            _scrollAreaNode.BlockEvents = locked;
            _scroll_bar.BlockEvents = locked;
        }

        private async Task CreateScrollerContentAsync(int rows, 
                                                      int itemsPerRow,
                                                      Size contentSize, 
                                                      Size rowLayoutSize,
                                                      Size ingredientSize,
                                                      IReadOnlyList<RewardModel> rewards)
        {
            // Sized to the full content, which is taller than the viewport when scrolling.
            var verticalLayout = CreateVerticalLayout(contentSize, _scrollNeeded);
            _scrollAreaNode.AddContent(verticalLayout);

            int rewardIndexOffset = 0;
            // Rows are built one after another, so _ingredientViews keeps reward order.
            for (int y = 0; y < rows; y++)
            {            
                await CreateRowAsync(
                            verticalLayout,
                            rowLayoutSize,
                            ingredientSize,
                            itemsPerRow,
                            rewards,
                            rewardIndexOffset);

                // Advances by a full row; the bound check in CreateRowAsync handles the shorter
                // last row.
                rewardIndexOffset += itemsPerRow;
            }
        }

        private async Task CreateRowAsync(
                                AbstractLayoutGroupNode verticalLayout,
                                Size rowLayoutSize,
                                Size ingredientSize,
                                int itemsPerRow,
                                IReadOnlyList<RewardModel> rewards,
                                int rewardIndexOffset)
        {
            var row = new HorizontalLayoutGroupNode(Game)
                      {
                          BoundingRect = new Rectangle(rowLayoutSize)
                      };
            row.LinearLayoutGroup.HorizontalAlign = SegmentAlignMode.Center;
            row.LinearLayoutGroup.VerticalAlign = SegmentAlignMode.Center;

            var rowNode = new BoundsLayoutElementNode(Game);

            // The row is wrapped in a bounds element so the vertical layout can place it by its
            // bounding rect.
            verticalLayout.AddLayoutElementAsChild(rowNode);
            rowNode.SetContentAsChild(row);

            // Stops at the end of the rewards or after itemsPerRow items. With 7 rewards the third
            // row starts at offset 6 and holds only index 6.
            for (int i = rewardIndexOffset; i < rewards.Count && i - rewardIndexOffset < itemsPerRow; i++)
            {
                var ingredient = await CreateIngredientAsync(rewards[i]);

                var placeholder = CreateIngredientPlacehodler(ingredientSize);
                row.AddLayoutElementAsChild(placeholder);

                // Layers are extracted only after the placeholder has joined the row, so they
                // follow its laid-out position.
                AddIngredientViewLayers(ingredient, placeholder);
            }
        }

        private void AddIngredientViewLayers(IChefIngredientSummaryView ingredient, AbstractNode placeholder)
        {
            // Only layers whose names carry the layer_ prefix are moved into the scroll area.
            var disposable = ingredient.Content.ExtractLayersTo(_scrollAreaNode, placeholder, prefix: "layer_");
            _ingredientsLayersDisposables.Add(disposable);
        }

        private BoundsLayoutElementNode CreateIngredientPlacehodler(Size ingredientSize)
        {
            // The preferred size is given explicitly, so every tile occupies ingredientSize in the
            // row layout.
            return new BoundsLayoutElementNode(Game)
                   {
                       BoundingRect = new Rectangle(ingredientSize),
                       LayoutElement =
                       {
                           PrefferedSize = ingredientSize,
                           PrefferedFromReal = false
                       }
                   };
        }

        private async Task<IChefIngredientSummaryView> CreateIngredientAsync(RewardModel rewardModel)
        {
            var ingredient = await CreateIngredientViewAsync(rewardModel);
            _ingredientViews.Add(ingredient);

            return ingredient;
        }

        private Size GetIngredientSize(bool smallItems)
        {
            var item = smallItems ? _item_bounds_small : _item_bounds_big;
            // The template node's bounds are multiplied by its scale; bounds of 100 by 80 at scale
            // 0.5 give 50 by 40.
            return new Size(
                        new SizeF(
                            item.BoundingRect.Size().Width * item.TransformModel.ScaleX,
                            item.BoundingRect.Size().Height * item.TransformModel.ScaleY));
        }

        private Size GetLayoutSize(bool scrollNeeded)
        {
            return !scrollNeeded ? _layout_bounds_big.BoundingRect.Size() : _layout_bounds_small.BoundingRect.Size();
        }

        private Size GetContentSize(bool scrolling, int rows)
        {
            if (!scrolling)
            {
                // Without scrolling, the content matches the viewport, so the vertical centering
                // below centers the rows in view.
                return _item_won_container.BoundingRect.Size();
            }

            return new Size(
                        _item_won_container.BoundingRect.Size().Width,
                        rows * _layout_bounds_small.BoundingRect.Size().Height);
        }

        private VerticalLayoutGroupNode CreateVerticalLayout(Size size, bool scrolling)
        {
            return new VerticalLayoutGroupNode(Game)
                   {
                       BoundingRect = new Rectangle(size),
                       LinearLayoutGroup =
                       {
                           HorizontalAlign = SegmentAlignMode.Center,
                           VerticalAlign = scrolling ? SegmentAlignMode.Min : SegmentAlignMode.Center
                       }
                   };
        }

        private async Task<IChefIngredientSummaryView> CreateIngredientViewAsync(RewardModel rewardModel)
        {
            var result = await _chefIngredientRewardsFactory.CreateScrollableIngredientAsync(rewardModel);
            // Views created before a cancellation stay in _ingredientViews and are disposed in
            // OnDispose.
            if (result.IsCancelled)
            {
                throw new InvalidOperationException(
                    $"CreateScrollableIngredient operation for ingredient with id=\"{rewardModel.ItemId}\" was cancelled");
            }

            // Ties the view's animations to this view's frame pulse.
            result.Result.WithFramePulse(FramePulse);

            return result.Result;
        }
    }
}
