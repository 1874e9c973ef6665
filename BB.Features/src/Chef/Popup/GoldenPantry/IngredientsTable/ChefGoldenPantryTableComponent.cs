/*
 * Builds a vertically scrolling table of shelves inside the item container, sizing it from the
 * shelf and item bounds in the template. InitializeTemplates sets the table's only binding, which
 * creates shelf views and fills each with ingredient slots, so shelves get views only after it
 * runs. SetData assigns the table model and shows the scroll bar only when there are more shelves
 * than fit. On every scroll, and after each SetData, each visible shelf's position is turned into
 * a 0–100 percent for its progress bar. A shelf crossing the 50 percent mark switches the scroll
 * sound on. Dispose removes the table and the scroll handling set up in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryTableComponent : IChefGoldenPantryTableComponent
    {
        private const float PlayScrollSoundScrollThreshold = 50;
        private const string VisibleStateName = "visible";
        private const string InvisibleStateName = "invisible";
        private const string PlayScrollSoundStateName = "on";

        /// <summary>
        /// Per shelf model, the percent recorded when the shelf was first seen or last crossed the
        /// sound threshold; ProcessScrollSound compares new percents with it.
        /// </summary>
        private readonly Dictionary<ChefGoldenPantryShelfTableModel, float> _viewsPositionProgressPercent =
            new Dictionary<ChefGoldenPantryShelfTableModel, float>();

        private readonly IUiFactory _uiFactory;
        private readonly TableNode _shelfsTable;
        private readonly IControlComponentHolder _scrollBarStates;
        private readonly int _visibleShelvesCount;
        private readonly IDisposable _scrollBehaviourDisposable;

        private readonly ContainerNode _tableContainer;
        private readonly int _contentOffsetTopBound;
        private readonly int _contentOffsetBottomBound;
        private readonly IControlComponentHolder _scrollSoundStates;
        /// <summary>
        /// Rows that don't fit in the window, e.g. 6 shelves with 3 visible gives 3; it is zero or
        /// negative when everything fits.
        /// </summary>
        private int RowsOffset => _shelfsTable.DataModel.RowsCount - _visibleShelvesCount;
        private bool CanBeScrolled => RowsOffset > 0;

        public ChefGoldenPantryTableComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
            _scrollSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_sound");
            _scrollBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scrollbar");

            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            var shelfRect = rootNode.FindByIdAndVerify<ContainerNode>("item_shelf_bounds").BoundingRect;
            var ingredientRect = rootNode.FindByIdAndVerify<AbstractNode>("item_bounds").BoundingRect;

            // Percent range runs from one shelf height above the window top (-shelfHeight) to the
            // window bottom (container height).
            _contentOffsetTopBound = -shelfRect.Height;
            _contentOffsetBottomBound = _tableContainer.BoundingRect.Height;

            // For example, a 600-high container with 200-high shelves shows 3 shelves.
            _visibleShelvesCount = MathHelper.Round((float) _tableContainer.BoundingRect.Height / shelfRect.Height);
            IngredientsPerShelf = MathHelper.Round((float) shelfRect.Width / ingredientRect.Width);

            // The table height is a whole number of shelves, so after rounding it can differ from
            // the container height.
            var shelfTableSize = new Size(_tableContainer.BoundingRect.Width, shelfRect.Height * _visibleShelvesCount);
            var shelfsTable =
                new TableNode((rootNode as GameComponent)?.Game, null)
                {
                    BoundingRect = new Rectangle(shelfTableSize),
                    DefaultColumnWidth = shelfRect.Width,
                    DefaultRowHeight = shelfRect.Height,
                    VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar")
                };
            _shelfsTable = shelfsTable;

            _scrollBehaviourDisposable = _shelfsTable.SetupFixedWindowScrollBehaviour(ScrollMode.OneShotFling,
                shelfRect.Height);
            // Scroll events drive the per-shelf progress and the scroll sound.
            _shelfsTable.Scroll += OnScroll;

            _tableContainer.AddChild(_shelfsTable);
        }

        public int IngredientsPerShelf { get; }

        public void Dispose()
        {
            _shelfsTable.Scroll -= OnScroll;
            _scrollBehaviourDisposable.Dispose();
            _tableContainer.RemoveChild(_shelfsTable, ComponentRemoveMode.WithView);
        }

        public void SetData(ChefGoldenPantryTableViewModel tableViewModel)
        {
            _shelfsTable.DataModel = tableViewModel;

            SetScrollBarVisibility(CanBeScrolled);

            // Progress is recomputed at the current offset so new shelves show correct bars before
            // any scroll happens.
            UpdateShelvesScrollProgress(_shelfsTable.ContentOffset);
        }

        public void InitializeTemplates(string shelfTemplatePath, string ingredientTemplatePath)
        {
            _shelfsTable.Binding = new TableNodeBindingBuilder()
                .Add<ChefGoldenPantryShelfTableModel, ChefGoldenPantryShelfView>(() =>
                {
                    var shelfView =
                        _uiFactory.Create<ChefGoldenPantryShelfView>(shelfTemplatePath, true);

                    shelfView.WithIngredientTemplatePath(ingredientTemplatePath);

                    return shelfView;
                }, _visibleShelvesCount + 1)
                .Build();
        }

        public bool TryGetIngredientView(Index shelfIndex, Index ingredientIndex,
            out ChefGoldenPantryIngredientView view)
        {
            view = null;
            // Fails, with view null, when the shelf has no view currently, or when the column is
            // not a shown ingredient.
            return _shelfsTable.TryFindView(shelfIndex, out ChefGoldenPantryShelfView shelfView) &&
                   shelfView.TryGetIngredientView(ingredientIndex, out view);
        }

        public void BlockEvents(bool value)
        {
            _shelfsTable.BlockEvents = value;
        }

        public void SetShelvesOffset(int offset)
        {
            // The offset is clamped to the range 0 to RowsOffset and converted to pixels, e.g.
            // offset 5 with RowsOffset 3 and 200-high rows gives 600. If RowsOffset is negative,
            // Max keeps the offset at 0.
            _shelfsTable.ContentOffset =
                new Vector2D(0, _shelfsTable.DefaultRowHeight * Math.Max(0, Math.Min(offset, RowsOffset)));
        }

        public async Task ScrollToTopAsync(ChefGoldenPantryPageUiConfig config)
        {
            if (!CanBeScrolled)
            {
                return;
            }

            // Input is blocked while the animation moves the table, and unblocked after it
            // finishes.
            BlockEvents(true);

            // Duration is per-shelf time times the shelves to move, capped at RowsOffset; e.g. 150
            // ms, ShelvesOffset 5 and RowsOffset 3 give 450 ms. The animation always starts from
            // the current offset.
            await ScrollTableAsync(0,
                config.OneShelfAutoScrollDurationMs * Math.Min(config.ShelvesOffset, RowsOffset));

            BlockEvents(false);
        }

        private async Task ScrollTableAsync(int to, float duration)
        {
            // The animator runs on the table's frame pulse and is disposed once the animation
            // completes.
            using (var animator = new Animator(_shelfsTable.GetFramePulse()))
            {
                // Steps the whole-pixel Y offset from its current value to the target, writing a
                // new ContentOffset on each step.
                animator.LinearDiscreteInterpolation(
                    duration,
                    (int) _shelfsTable.ContentOffset.Y,
                    to,
                    y => { _shelfsTable.ContentOffset = new Vector2D(0, y); });
                await animator.AnimateAsync();
            }
        }

        private void SetScrollBarVisibility(bool isVisible)
        {
            _scrollBarStates.ToState(isVisible ? VisibleStateName : InvisibleStateName);
        }

        private void OnScroll(Vector2D contentOffset)
        {
            UpdateShelvesScrollProgress(contentOffset);
        }

        private void UpdateShelvesScrollProgress(Vector2D contentOffset)
        {
            foreach (var viewModelPair in _shelfsTable.GetVisibleViewModelPairs<ChefGoldenPantryShelfView,
                ChefGoldenPantryShelfTableModel>())
            {
                // Shelf Y measured from the top of the visible window.
                var posRelativeToBounds = viewModelPair.Item1.PositionY - contentOffset.Y;
                // Worked example with a bottom bound of 600 and a top bound of -200 (range 800): a
                // shelf at 600 gives 0, at 200 gives 50, at -200 gives 100, so the percent rises
                // as the shelf moves up.
                var scrollPercent = 100 *
                                    (_contentOffsetBottomBound - posRelativeToBounds) /
                                    (_contentOffsetBottomBound - _contentOffsetTopBound);
                viewModelPair.Item1.SetScrollProgress(scrollPercent);

                ProcessScrollSound(viewModelPair.Item2, scrollPercent);
            }
        }

        private void ProcessScrollSound(ChefGoldenPantryShelfTableModel model, float scrollPercent)
        {
            // A shelf seen for the first time records its current percent; the product below is
            // then not negative, so no sound plays on first sight.
            if (!_viewsPositionProgressPercent.ContainsKey(model))
            {
                _viewsPositionProgressPercent.Add(model, scrollPercent);
            }

            // The product is negative only when the old and new percents lie on opposite sides of
            // 50, e.g. (40-50)*(60-50) = -100. A value of exactly 50 gives 0 and does not count.
            var crossedThreshold = (_viewsPositionProgressPercent[model] - PlayScrollSoundScrollThreshold) *
                                   (scrollPercent - PlayScrollSoundScrollThreshold) < 0;

            if (crossedThreshold)
            {
                _scrollSoundStates.ToState(PlayScrollSoundStateName);
                // The stored value changes only on a crossing, so the next crossing is measured
                // from the side this one ended on.
                _viewsPositionProgressPercent[model] = scrollPercent;
            }
        }
    }
}
