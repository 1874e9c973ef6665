/*
 * Shows the player's boost balance as a scrollable table inside the "boost_cont" control and
 * animates rows when a boost expires or is enrolled. Setting a model rebuilds the TableNode,
 * keeping the previous scroll offset, and item clicks are forwarded through
 * BoostBalanceItemClicked. Each animation compares the boost order of the current model with that
 * of the new model, then moves row views by whole row heights with Animators on the game's frame
 * pulse. It adds temporary overlay copies of rows when a moving row has no view. Table events stay
 * blocked while an animation runs, and a model must be set before any update or animation, since
 * they read _tableNode directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Store.Common;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    [UsedImplicitly]
    internal class BoostsBalanceTileTableComponent : IBoostsBalanceTileTableComponent
    {
        /// <summary>
        /// Duration of a plain ScrollTo on the table, set on the scroll behaviour when the table is
        /// built.
        /// </summary>
        private const int DefaultScrollDurationMs = 1500;
        /// <summary>
        /// Time per row moved in the place-change animations; moving a view three rows takes 1500
        /// ms.
        /// </summary>
        private const int StepDurationMs = 500;
        /// <summary>
        /// Time per row while the flying copy and the scroll move together, shorter than a normal
        /// step so long distances stay brief.
        /// </summary>
        private const int ScrollStepDurationMs = 250;
        /// <summary>
        /// Rows left above a "centered" row; centering on row 5 asks for an offset of three row
        /// heights.
        /// </summary>
        private const int PlacesOffsetToCenter = 2;
        private readonly IUiFactory _uiFactory;
        private readonly IStorePathResolver _storePathResolver;
        private readonly ControlNode _scrollContent;
        private readonly Game _game;
        
        private TableNode _tableNode;
        private InterpolateScrollToBehavior _scrollToBehavior;
        /// <summary>
        /// Linear easing used by every interpolation here.
        /// </summary>
        private readonly Func<float, float> Tween = Linear.LinearOnUnitIntervalDelegate;

        /// <summary>
        /// Scroll offset saved from the previous table so a rebuilt table opens where the old one
        /// was (zero before the first rebuild).
        /// </summary>
        private Vector2D _currentTableOffset = Vector2D.Zero;

        /// <summary>
        /// Starts with an empty handler so the binding's click forwarding can invoke it without a
        /// null check.
        /// </summary>
        public event Action<StoreBoostModel, ContainerNode> BoostBalanceItemClicked = delegate {  };
        
        public BoostsBalanceTileTableComponent(ContainerNode rootNode, IUiFactory uiFactory, IStorePathResolver storePathResolver)
        {
            _uiFactory = uiFactory;
            _storePathResolver = storePathResolver;
            _scrollContent = rootNode.FindById<ControlNode>("boost_cont")
                .VerifyElementNotNull("boost_cont");
            _game = rootNode.Game;
        }

        /// <summary>
        /// Largest valid vertical content offset; zero when the content is shorter than the
        /// viewport.
        /// </summary>
        private int ScrollOffsetMax => Math.Max(0,
            _tableNode.ContentSize.Height - _tableNode.ViewportSize.Height);
        /// <summary>
        /// Every row position here is computed from row 0's height, so rows are assumed to share
        /// one height.
        /// </summary>
        private int RowHeight => _tableNode.RowHeight(0);

        /// <summary>
        /// The cast assumes the table was built with a BoostsBalanceTableModel, which
        /// InitializeTableNode guarantees.
        /// </summary>
        private BoostsBalanceTableModel TableModel
        {
            get => (BoostsBalanceTableModel)_tableNode.DataModel;
            set => _tableNode.DataModel = value;
        }
       
        /// <summary>
        /// Saves the current offset before disposing the old table, then builds a fresh table for
        /// the new model.
        /// </summary>
        public void SetBoostItemsTableModel(BoostsBalanceTableModel model)
        {
            if (_tableNode != null)
            {
                _currentTableOffset = _tableNode.ContentOffset;
                _scrollContent.RemoveChild(_tableNode, ComponentRemoveMode.Dispose);
            }
            InitializeTableNode(model);
        }
        
        /// <summary>
        /// Does nothing when no view for the boost is found in the table.
        /// </summary>
        public void UpdateTime(StoreBoostModel storeBoostModel, TimeSpan timeSpan)
        {
            if (TryFindView(storeBoostModel, out var itemView))
            {
                itemView.UpdateTime(timeSpan);
            }
        }
        
        /// <summary>
        /// Plays the expire effect on the boost's view, then slides the remaining views into their
        /// new rows; the table model itself is not replaced here.
        /// </summary>
        public async Task PlayExpireAnimationAsync(BoostsBalanceTableModel newBalanceItemsTableModel, StoreBoostModel movingBoostModel, CancellationToken token)
        {
            using (IgnoreTableEvents())
            {
                if (TryFindView(movingBoostModel, out var item))
                {
                    await item.ExpireAsync(); 
                    if(token.IsCancellationRequested) return;
                }

                // Pairs are (old row, new row), with -1 as the new row for a boost that no longer
                // exists.
                var currentBoostsOrder = TableModel.GetBoostsOrder();
                var newBoostsOrder = newBalanceItemsTableModel.GetBoostsOrder();
                var boostsPositionDifferences =
                    GetDifferenceBetweenModels(currentBoostsOrder, newBoostsOrder);
                // Nothing moved, so only the expire effect was needed.
                if (boostsPositionDifferences.IsNullOrEmpty())
                {
                    return;
                }
                await PlayChangePlacesAnimationAsync(boostsPositionDifferences, token);
            }
        }
        
        /// <summary>
        /// Returns without animating when the boost is missing from either the current or the new
        /// model.
        /// </summary>
        public async Task PlayEnrollAnimationAsync(BoostsBalanceTableModel newBalanceItemsTableModel, StoreBoostModel movingBoostModel, CancellationToken token)
        {
            if (!TableModel.TryFindIndex<BoostViewModel>(
                m => m.BoostModel.UniqueId == movingBoostModel.UniqueId, out var currentBoughtItemIndex))
            {
                return;
            }

            if (!newBalanceItemsTableModel.TryFindIndex<BoostViewModel>(
                m => m.BoostModel.UniqueId == movingBoostModel.UniqueId, out var newBoughtItemIndex))
            {
                return;
            }

            using (IgnoreTableEvents())
            {
                // Brings the boost's current row into view first so its move starts on screen.
                if (NeedScrollToIndex(currentBoughtItemIndex))
                {
                    await ScrollToRowAsync(currentBoughtItemIndex.Row);
                    if(token.IsCancellationRequested) return;
                }


                var currentBoostsOrder = TableModel.GetBoostsOrder();
                var newBoostsOrder = newBalanceItemsTableModel.GetBoostsOrder();
                var boostsPositionDifferences =
                    GetDifferenceBetweenModels(currentBoostsOrder, newBoostsOrder);
                // Same order in both models, so only the enrollment effect plays on the view in
                // place.
                if (boostsPositionDifferences.IsNullOrEmpty())
                {
                    await PlayEnrollmentAnimationAsync(movingBoostModel, token);
                    return;
                }

                // When the target row lies outside the viewport, a flying copy travels with the
                // scroll instead of shifting only the visible rows.
                if (NeedScrollToIndex(newBoughtItemIndex))
                {
                    await PlayScrollAndChangePlaceAnimationAsync(movingBoostModel, currentBoughtItemIndex.Row, newBoughtItemIndex.Row, token);
                    return;
                }
                await PlayChangePlacesAnimationAsync(boostsPositionDifferences, token);
                if(token.IsCancellationRequested) return;
                await PlayEnrollmentAnimationAsync(movingBoostModel, token);
            }
        }

        /// <summary>
        /// Adds an overlay copy at the current row and fades the row's own view. It then flies the
        /// copy while scrolling, up to one row short of the target. The last step drops the copy
        /// into the target row as the rows below shift down, and the enrollment effect plays on the
        /// copy.
        /// </summary>
        private async Task PlayScrollAndChangePlaceAnimationAsync(StoreBoostModel movingBoostModel, int currentIndex, int newIndex, CancellationToken token)
        {
            var flyingItem = CreateAndAddExtraItem(currentIndex);

            if (_tableNode.TryFindView<BoostBalanceItemView>(new Index(currentIndex, 0), out var removingItem))
            {
                var fadeOutAction = removingItem.GetFadeInAction()
                    .ToSequenceIntervalAction();
                await ActionUtils.StartActionAsync(fadeOutAction, _game.FramePulse, token)
                    .WithFastCancellationSafe(token);
            }

            // Passing newIndex + 1 stops the copy one row below the target; from row 9 to row 3
            // the copy flies to row 4 over five steps (1250 ms).
            await PlayScrollTillOneButLastStepAsync(flyingItem, currentIndex, newIndex + 1, token);
            await PlayLastStepChangePlacesAnimationAsync(flyingItem, newIndex, token);
            var enrollAction = flyingItem.GetEnrollmentAnimationAction(movingBoostModel);
            await ActionUtils.StartActionAsync(enrollAction, _game.FramePulse, token);
        }

        private async Task PlayScrollTillOneButLastStepAsync(BoostBalanceItemView flyingItem, int currentIndex, int newIndex, CancellationToken token)
        {
            // Duration grows with distance: from row 9 to a stop at row 4 gives 5 * 250 = 1250 ms.
            var duration = Math.Abs(newIndex - currentIndex) * ScrollStepDurationMs;
            using var flyingAnimator = new Animator(_game.FramePulse);
            flyingAnimator.LinearInterpolation(duration,
                flyingItem.Content.TransformModel.PositionY, RowHeight * newIndex, p =>
                {
                    flyingItem.Content.TransformModel.Position =
                        new Vector2D(flyingItem.Content.TransformModel.PositionX, p);
                }, Tween);

            // Runs for the same duration as the copy's flight, so the copy and the scroll arrive
            // together, with the target row centered.
            using var scrollAnimator = new Animator(_game.FramePulse);
            scrollAnimator.LinearInterpolation(duration,
                _tableNode.ContentOffset.Y, GetContentOffsetToCenteredPlace(newIndex - 1), p =>
                {
                    _tableNode.ContentOffset = new Vector2D(0, p);
                }, Tween);

            // Both animators start together; the using declarations dispose them when the method
            // ends.
            await PlayChangePlaceAnimationInternalAsync(new[] { flyingAnimator, scrollAnimator })
                .WithFastCancellationSafe(token);
        }

        private async Task PlayLastStepChangePlacesAnimationAsync(BoostBalanceItemView flyingItem, int newIndex, CancellationToken token)
        {
            // The animators are disposed only after the whole step has finished.
            var animators = GetChangePlacesAnimators(flyingItem, newIndex);
            await PlayChangePlaceAnimationInternalAsync(animators.ToArray()).WithFastCancellationSafe(token);
            animators.ForEach(a => a.Dispose());
        }
        
        /// <summary>
        /// Moves the copy into row newIndex over one step. Each found view from that row onward
        /// moves down one row height to make room.
        /// </summary>
        private List<Animator> GetChangePlacesAnimators(BoostBalanceItemView flyingItem, int newIndex)
        {
            var animators = new List<Animator>();
            var flyingAnimator = new Animator(_game.FramePulse);
            flyingAnimator.LinearInterpolation(StepDurationMs,
                flyingItem.Content.TransformModel.PositionY, RowHeight * newIndex, p =>
                {
                    flyingItem.Content.TransformModel.Position =
                        new Vector2D(flyingItem.Content.TransformModel.PositionX, p);
                }, Tween);
            animators.Add(flyingAnimator);

            // The loop stops at the number of visible indexes and skips rows whose view is not
            // found.
            for (int i = newIndex; i < _tableNode.VisibleIndexes().Count; i++)
            {
                if (_tableNode.TryFindView<BoostBalanceItemView>(new Index(i, 0), out var viewItem))
                {
                    var animator = new Animator(_game.FramePulse);
                    animator.LinearInterpolation(StepDurationMs,
                        viewItem.Content.TransformModel.PositionY,
                        viewItem.Content.TransformModel.PositionY + RowHeight, p =>
                        {
                            viewItem.Content.TransformModel.Position =
                                new Vector2D(viewItem.Content.TransformModel.PositionX, p);
                        }, Tween);
                    animators.Add(animator);
                }
            }

            return animators;
        }

        /// <summary>
        /// For each (old, new) pair, a found view either slides by the row difference or, when its
        /// boost is gone, gets a fade action. A pair with no view gets an overlay copy when the new
        /// row is in range. All slides and the fade run at once, and the animators are disposed
        /// afterwards.
        /// </summary>
        private async Task PlayChangePlacesAnimationAsync(
            List<Tuple<int, int>> boostsPositionDifferences, CancellationToken token)
        {
            var animators = new List<Animator>();
            // Stays empty when no boost was removed, so the combined wait still has a fade task.
            AbstractIntervalAction fadeInAction = EmptyAction.Instance;
            foreach (var boostsPositionDifference in boostsPositionDifferences)
            {
                var oldIndex = boostsPositionDifference.Item1;
                var newIndex = boostsPositionDifference.Item2;
                if (_tableNode.TryFindView<BoostBalanceItemView>(new Index(oldIndex, 0), out var viewItem))
                {
                    if (newIndex != -1)
                    {
                        animators.Add(GetChangeStepAnimator(viewItem, oldIndex, newIndex));
                    }
                    else
                    {
                        fadeInAction = viewItem.GetFadeInAction().ToSequenceIntervalAction();
                    }
                }
                else if(newIndex > 0 && newIndex < _tableNode.VisibleIndexes().Count)
                {
                    var flyingItem = CreateAndAddExtraItem(oldIndex);
                    animators.Add(GetChangeStepAnimator(flyingItem, oldIndex, newIndex));
                }
            }
            await Task.WhenAll(new List<Task>
            {
                ActionUtils.StartActionAsync(fadeInAction, _game.FramePulse, token),
                PlayChangePlaceAnimationInternalAsync(animators.ToArray())
            }).WithFastCancellationSafe(token);

            animators.ForEach(a => a.Dispose());
        }
        
        /// <summary>
        /// Both the distance and the duration scale with the row difference: moving from row 4 to
        /// row 1 gives -3, so 1500 ms and a rise of three row heights.
        /// </summary>
        private Animator GetChangeStepAnimator(BoostBalanceItemView view, int oldIndex, int newIndex)
        {
            var positionsDifference = newIndex - oldIndex;
            var animator = new Animator(_game.FramePulse);
            animator.LinearInterpolation(Math.Abs(positionsDifference) * StepDurationMs,
                view.Content.TransformModel.PositionY,
                view.Content.TransformModel.PositionY + RowHeight * positionsDifference, p =>
                {
                    view.Content.TransformModel.Position =
                        new Vector2D(view.Content.TransformModel.PositionX, p);
                }, Tween);
            return animator;
        }
        
        /// <summary>
        /// Starts every animator at once; the task finishes when the slowest one does.
        /// </summary>
        private static Task PlayChangePlaceAnimationInternalAsync(Animator[] animators)
        {
            return Task.WhenAll(animators.Select(a => a.AnimateAsync()));
        }

        private Task PlayEnrollmentAnimationAsync(StoreBoostModel storeBoostModel, CancellationToken token)
        {
            return TryFindView(storeBoostModel, out var item) 
                ? ActionUtils.StartActionAsync(item.GetEnrollmentAnimationAction(storeBoostModel), _game.FramePulse, token).WithFastCancellationSafe(token)
                : Task.CompletedTask;
        }
        
        /// <summary>
        /// Builds a standalone item view from the row's view model and places it at that row's
        /// offset. Its maximal DrawOrder draws it above the table's own rows, and as table content
        /// it lasts until the table is replaced.
        /// </summary>
        private BoostBalanceItemView CreateAndAddExtraItem(int currentIndex)
        {
            var exampleView = _uiFactory.Create<BoostBalanceItemView>(_storePathResolver.GetBoostsBalanceItemPath());
            var viewModel = (BoostViewModel)_tableNode.DataModel.Data(new Index(currentIndex, 0));
            exampleView.SetData(viewModel, 0);
            exampleView.Content.TransformModel.Position = new Vector2D(0, _tableNode.GetRowOffset(currentIndex));
            exampleView.Content.DrawOrder = int.MaxValue;
            _tableNode.AddContent(exampleView.Content);
            _tableNode.AddOwnership(exampleView);
            return exampleView;
        }
        
        /// <summary>
        /// Example: current [10, 20, 30] and new [20, 30] give (0, -1), (1, 0), (2, 1). Boosts
        /// found only in the new order are not reported, and unchanged rows are left out.
        /// </summary>
        private static List<Tuple<int, int>> GetDifferenceBetweenModels(IReadOnlyList<int> currentOrder, IReadOnlyList<int> newOrder)
        {
            var boostsPositionDifference = new List<Tuple<int, int>>();
            for (int i = 0; i < currentOrder.Count; i++)
            {
                // поиск Id в другой модели: ': -1' если отсуствует, индекс если наден
                var index = newOrder.IndexOf(currentOrder[i]);
                if (i != index)
                {
                    boostsPositionDifference.Add(new Tuple<int, int>(i, index));
                }
            }
            return boostsPositionDifference;
        }
        
        /// <summary>
        /// Matches by the boost's UniqueId.
        /// </summary>
        private bool TryFindView(StoreBoostModel storeBoostModel, out BoostBalanceItemView view) =>
            _tableNode.TryFindView<BoostBalanceItemView, BoostViewModel>(
                m => m.BoostModel.UniqueId == storeBoostModel.UniqueId, out view);
        
        
        /// <summary>
        /// True when the row's top is above the viewport or its bottom is below it. With 100-pixel
        /// rows, a 300-pixel viewport and offset 0, row 3 spans 300–400 and needs a scroll.
        /// </summary>
        private bool NeedScrollToIndex(Index index)
        {
            return _tableNode.GetRowOffset(index.Row) < _tableNode.ContentOffset.Y ||
                   _tableNode.GetRowOffset(index.Row) + RowHeight >
                   _tableNode.ContentOffset.Y + _tableNode.ViewportSize.Height;
        }
        
        /// <summary>
        /// Subscribes to ScrollFinished before calling ScrollTo so the finishing event cannot be
        /// missed. The task then completes when the interpolated scroll ends.
        /// </summary>
        private Task ScrollToRowAsync(int row)
        {
            if (_tableNode == null)
            {
                return Task.CompletedTask;
            }

            var scrollFinishedEvent = TaskUtils.FromEvent(
                e => { _scrollToBehavior.ScrollFinished += e; },
                e => { _scrollToBehavior.ScrollFinished -= e; }
            );
            var newContentOffset = GetContentOffsetToCenteredPlace(row);
            _tableNode.ScrollTo(new Vector2D(0, newContentOffset));
            return scrollFinishedEvent;
        }

        /// <summary>
        /// Example with 100-pixel rows: place 5 gives 300, and place 1 gives -100, clamped to 0.
        /// Results are capped at ScrollOffsetMax.
        /// </summary>
        private float GetContentOffsetToCenteredPlace(int place) => MathHelper.Clamp((RowHeight * (place - PlacesOffsetToCenter)), 0, ScrollOffsetMax);
        
        /// <summary>
        /// Sizes the table to the scroll container and installs the interpolated scroll behaviour.
        /// It binds each BoostViewModel row to a BoostBalanceItemView that forwards its clicks to
        /// BoostBalanceItemClicked, then attaches the model and restores the saved offset.
        /// </summary>
        private void InitializeTableNode(BoostsBalanceTableModel tableModel){
            _tableNode = new TableNode(_game);
            _tableNode.SizeMode = SizeMode.Original;
            _tableNode.DefaultColumnResizeMode = ResizeMode.ResizeToFillViewport;
            _tableNode.DefaultRowResizeMode = ResizeMode.ResizeToFillViewport;
            _scrollToBehavior = new InterpolateScrollToBehavior(_game.FramePulse);
            _scrollToBehavior.Action.DurationInMilliseconds = DefaultScrollDurationMs;
            _tableNode.ScrollToBehaviour = _scrollToBehavior;
            
            _tableNode.Binding = new TableNodeBindingBuilder()
                .Add<BoostViewModel, BoostBalanceItemView>(() =>
                    {
                        var view = _uiFactory.Create<BoostBalanceItemView>(_storePathResolver.GetBoostsBalanceItemPath());
                        view.Clicked += (model, placeholder) => BoostBalanceItemClicked(model, placeholder);
                        return view;
                    }, tableModel.RowsCount)    
                .Build();
            
            _tableNode.BoundingRect = _scrollContent.BoundingRect;
            _tableNode.TransformModel.Position = _scrollContent.TransformModel.Position;
            _tableNode.ViewportSize = new Size(_scrollContent.BoundingRect.Width, _scrollContent.BoundingRect.Height);
            _tableNode.TouchableArea = new Rectangle(_tableNode.ViewportSize);
            _scrollContent.AddChild(_tableNode);
            
            TableModel = tableModel;
            _tableNode.ContentOffset = _currentTableOffset;
            TableModel.Invalidate(0);
            _tableNode.ScrollTo(new Vector2D(0, 0));
        }
        
        /// <summary>
        /// Blocks table events until the returned object is disposed; callers use it in using
        /// blocks so events resume even after an early return.
        /// </summary>
        private IDisposable IgnoreTableEvents()
        {
            _tableNode.BlockEvents = true;
            return new DisposableSource(() => { _tableNode.BlockEvents = false; });
        }
    }
}
