/*
 * Builds the scrollable world map of islands and keeps it in step with asset downloads and
 * unlocks. Initialization makes one view model per repository island and creates views for
 * downloaded islands; the rest are queued, and a loading fog is created. On start the loaded run
 * of islands is laid out around the saved index, the saved offset is restored, and queued
 * downloads start. Each finished download adds that island and re-lays out the map, keeping the
 * same island and offset in view. The offset holder carries the position across stop and start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BB.App.Facelift.World.View;
using BB.App.Map.Events;
using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World
{
    internal class IslandsController : ControllerBase
    {
        /// <summary>
        /// Fraction of the scrollable range, measured from either end, within which the fog appears
        /// next to an unloaded edge island.
        /// </summary>
        private const float LoadingFogThreshold = 0.05f;

        private readonly IWorldViewFactory _viewFactory;
        private readonly IIslandRepository _repository;
        private readonly IIslandOffsetHolder _offsetHolder;
        private readonly IIslandAssetBundleLoader _assetBundleLoader;
        private readonly IIslandFacade _islandFacade;
        private readonly ICityTicketEventProducer _cityTicketEventProducer;

        private IIslandsScrollView _islandsScrollView;
        private ILoadingFogView _loadingFogView;
        /// <summary>
        /// One entry per repository island, in repository order; other methods index this list with
        /// island indexes, so the two are taken to match.
        /// </summary>
        private List<IslandViewModel> _viewModels;

        public IslandsController(IWorldViewFactory viewFactory,
            IIslandRepository repository,
            IIslandOffsetHolder offsetHolder,
            IIslandAssetBundleLoader assetBundleLoader,
            IIslandFacade islandFacade,
            ICityTicketEventProducer cityTicketEventProducer)
        {
            _viewFactory = viewFactory;
            _repository = repository;
            _offsetHolder = offsetHolder;
            _assetBundleLoader = assetBundleLoader;
            _islandFacade = islandFacade;
            _cityTicketEventProducer = cityTicketEventProducer;
        }

        protected override void OnInitialize()
        {
            InitializeIslands(DisposeToken);
        }

        /// <summary>
        /// The scroll listener and fog are wired only when some island was not downloaded, since
        /// the fog exists only then.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_islandsScrollView);
            if (_loadingFogView != null)
            {
                _islandsScrollView.ScrollOffsetChanged += OnScrollOffsetChanged;
                Canvas.AddChildAsLast(_loadingFogView);
            }

            AlignScrollView();
            SetIslandOffset();

            _cityTicketEventProducer.Added += OnCityTicketAdded;
            _assetBundleLoader.Loaded += OnLoaded;
            // Loading runs until stop; each finished island arrives through OnLoaded.
            await _assetBundleLoader.LoadQueuedAsync(StopToken);
        }

        protected override void OnStop()
        {
            _assetBundleLoader.Loaded -= OnLoaded;
            _cityTicketEventProducer.Added -= OnCityTicketAdded;

            // Saved before the islands are removed, while the scroll view still holds them.
            SaveIslandOffset();
            Canvas.RemoveChild(_islandsScrollView);
            if (_loadingFogView != null)
            {
                _islandsScrollView.ScrollOffsetChanged -= OnScrollOffsetChanged;
                Canvas.RemoveChild(_loadingFogView);
            }

            foreach (var viewModel in _viewModels)
            {
                RemoveViewModel(viewModel);
            }
        }

        protected override void OnDispose()
        {
            _islandsScrollView.Dispose();
            foreach (var viewModel in _viewModels)
            {
                DisposeViewModel(viewModel);
            }

            // The fog may be null when every island was already downloaded.
            _loadingFogView.DisposeIfNotNull();
        }

        /// <summary>
        /// A new ticket may unlock an island: its clouds play their disappear animation first, then
        /// UpdateViewModel removes them because the island is no longer locked. Islands without
        /// clouds are left as they are.
        /// </summary>
        private async void OnCityTicketAdded(int cityId)
        {
            if (_islandFacade.TryGetIslandByCityId(cityId, out IslandModel model))
            {
                IslandViewModel viewModel = GetViewModelByIndex(model.Index);
                if (viewModel.HasCloudsView)
                {
                    await viewModel.CloudsView.DisappearAsync(StopToken);
                    UpdateViewModel(viewModel);
                }
            }
        }

        /// <summary>
        /// Handles one finished download: creates the island view and, for a locked island, its
        /// clouds, then re-lays out the map.
        /// </summary>
        private async void OnLoaded(IslandModel model)
        {
            CancellationToken token = StopToken;
            var islandResult = await _viewFactory.CreateIslandAsync(model, token);
            if (islandResult.IsCancelled)
            {
                return;
            }

            IslandViewModel viewModel = GetViewModelByIndex(model.Index);
            viewModel.IslandView = islandResult.Result;
            if (_islandFacade.IsLocked(model.Index))
            {
                var cloudsResult = await _viewFactory.CreateCloudsAsync(model, token);
                // If clouds were not created here, they are created synchronously and kept with the
                // island view on the view model, but neither is added to the scroll view here.
                if (cloudsResult.IsCompleted)
                {
                    viewModel.CloudsView = cloudsResult.Result;
                }
                else
                {
                    viewModel.CloudsView = _viewFactory.CreateClouds(model);
                    return;
                }
            }

            // Laying out moves island positions, so the current island and fraction are saved
            // first and restored afterwards, keeping the same spot on screen.
            SaveIslandOffset();
            AlignScrollView();
            SetIslandOffset();
        }

        private void OnScrollOffsetChanged(float offset)
        {
            UpdateLeftFog(offset);
            UpdateRightFog(offset);
        }

        /// <summary>
        /// The index is the city's position inside the island, turned into a city id through the
        /// model's CityIds; clicks on locked islands are ignored.
        /// </summary>
        private void OnCityClicked(IIslandView view, int index, Vector2D vector)
        {
            IslandModel model = GetViewModelByView(view).Model;
            if (!_islandFacade.IsLocked(model.Index))
            {
                int cityId = model.CityIds[index];
                DispatchBubblingEvent(new CityClickedEvent(cityId, vector));
            }
        }

        /// <summary>
        /// Only disposes views; detaching them from the scene is RemoveViewModel's job, done at
        /// stop.
        /// </summary>
        private static void DisposeViewModel(IslandViewModel viewModel)
        {
            if (viewModel.HasCloudsView)
            {
                viewModel.CloudsView.Dispose();
            }

            if (viewModel.HasIslandView)
            {
                viewModel.IslandView.Dispose();
            }
        }

        /// <summary>
        /// Undoes what UpdateViewModel attached, checking the parent links so views that were never
        /// added are skipped.
        /// </summary>
        private void RemoveViewModel(IslandViewModel viewModel)
        {
            if (viewModel.HasIslandView)
            {
                IIslandView view = viewModel.IslandView;
                if (viewModel.IslandViewAdded)
                {
                    view.CityClicked -= OnCityClicked;
                    _islandsScrollView.RemoveIsland(view);
                }

                if (viewModel.CloudsViewAdded)
                {
                    view.RemoveClouds(viewModel.CloudsView);
                }
            }
        }

        /// <summary>
        /// Brings the clouds in line with the lock state and adds the island to the scroll view
        /// once. It expects IslandView to be set.
        /// </summary>
        private void UpdateViewModel(IslandViewModel viewModel)
        {
            IIslandView view = viewModel.IslandView;
            if (_islandFacade.IsLocked(viewModel.Model.Index))
            {
                if (!viewModel.CloudsViewAdded)
                {
                    view.AddClouds(viewModel.CloudsView);
                }
            }
            else if (viewModel.HasCloudsView)
            {
                view.RemoveClouds(viewModel.CloudsView);
            }

            if (!viewModel.IslandViewAdded)
            {
                view.CityClicked += OnCityClicked;
                _islandsScrollView.AddIsland(view);
            }
        }

        /// <summary>
        /// If the saved island has no view in the scroll view, TrySetIslandOffset returns false and
        /// the scroll position is left as it is.
        /// </summary>
        private void SetIslandOffset()
        {
            IslandViewModel viewModel = GetViewModelByIndex(_offsetHolder.Index);
            _islandsScrollView.TrySetIslandOffset(viewModel.IslandView, _offsetHolder.Offset);
        }

        private IslandViewModel GetViewModelByView(IIslandView view)
        {
            return _viewModels.First(vm => vm.IslandView == view);
        }

        /// <summary>
        /// First throws if no view model has that index.
        /// </summary>
        private IslandViewModel GetViewModelByIndex(int index)
        {
            return _viewModels.First(vm => vm.Model.Index == index);
        }

        /// <summary>
        /// Stores the island under the left edge of the viewport and how far into it that edge is.
        /// If no island spans it, the holder keeps its old values.
        /// </summary>
        private void SaveIslandOffset()
        {
            if (_islandsScrollView.TryGetIslandOffset(out IIslandView view, out float offset))
            {
                IslandViewModel viewModel = GetViewModelByView(view);
                _offsetHolder.Index = viewModel.Model.Index;
                _offsetHolder.Offset = offset;
            }
        }

        private void UpdateRightFog(float offset)
        {
            // The normalized offset runs 0 at the left end to 1 at the right end, so this flips it
            // into distance from the right end: 0.97 becomes 0.03, below 0.05, so the fog shows if
            // the last island is not loaded.
            offset = 1 - offset;
            if (!_viewModels.Last().HasIslandView && offset < LoadingFogThreshold)
            {
                _loadingFogView.Appear(AnimationDirection.Right);
            }
            else
            {
                _loadingFogView.Disappear(AnimationDirection.Right);
            }
        }

        private void UpdateLeftFog(float offset)
        {
            if (!_viewModels.First().HasIslandView && offset < LoadingFogThreshold)
            {
                _loadingFogView.Appear(AnimationDirection.Left);
            }
            else
            {
                _loadingFogView.Disappear(AnimationDirection.Left);
            }
        }

        /// <summary>
        /// Lays out the unbroken run of loaded islands that holds the saved index, placing them
        /// left to right with no gaps.
        /// </summary>
        private void AlignScrollView()
        {
            int i = _offsetHolder.Index;
            i--;
            // Walks left from just before the saved index to the nearest unloaded island. For
            // example, with index 3 and only island 0 unloaded, it stops at 0, and the next step
            // starts the layout at 1.
            for (; i >= 0; i--)
            {
                if (!_viewModels[i].HasIslandView)
                {
                    break;
                }
            }

            int offset = 0;
            i++;
            // Walks right until the next unloaded island, so islands past a gap are not placed or
            // added yet.
            for (; i < _viewModels.Count; i++)
            {
                IslandViewModel viewModel = _viewModels[i];
                if (!viewModel.HasIslandView)
                {
                    break;
                }

                ContainerNode content = viewModel.IslandView.Content;
                content.TransformModel.PositionX = offset;
                // Lower indexes draw later: with 6 islands, island 1 gets 5 and island 5 gets 1,
                // so each island draws over the one to its right.
                content.DrawOrder = _viewModels.Count - viewModel.Model.Index;
                offset += content.BoundingRect.Width;

                UpdateViewModel(viewModel);
            }
        }

        /// <summary>
        /// Cancellation can stop this partway, leaving _viewModels with fewer islands than the
        /// repository.
        /// </summary>
        private void InitializeIslands(CancellationToken token)
        {
            _islandsScrollView = _viewFactory.CreateIslandsScroll();
            if (token.IsCancellationRequested)
            {
                return;
            }

            IReadOnlyList<IslandModel> islands = _repository.GetIslands();
            _viewModels = new List<IslandViewModel>(islands.Count);
            bool hasNotDownloaded = false;
            foreach (IslandModel island in islands)
            {
                var viewModel = new IslandViewModel(island);
                if (_assetBundleLoader.IsIslandDownloaded(island))
                {
                    viewModel.IslandView = _viewFactory.CreateIsland(island);
                    if (_islandFacade.IsLocked(island.Index))
                    {
                        viewModel.CloudsView = _viewFactory.CreateClouds(island);
                    }
                }
                else
                {
                    hasNotDownloaded = true;
                    _assetBundleLoader.Enqueue(island);
                }

                _viewModels.Add(viewModel);
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            if (hasNotDownloaded)
            {
                // The fog is needed only while some island is still missing, so it stays null when
                // every island is already downloaded.
                _loadingFogView = _viewFactory.CreateLoadingFog();
            }
        }
    }

    /// <summary>
    /// Pairs an island model with its optional island and clouds views; a null view means it is not
    /// created yet.
    /// </summary>
    public sealed class IslandViewModel
    {
        public readonly IslandModel Model;

        public IslandViewModel(IslandModel model)
        {
            Model = model;
        }

        public IIslandView IslandView { get; set; }

        public ICloudsView CloudsView { get; set; }

        public bool HasIslandView => IslandView != null;

        public bool HasCloudsView => CloudsView != null;

        /// <summary>
        /// A view counts as added while it has a parent node, which is how the controller avoids
        /// adding or removing it twice.
        /// </summary>
        public bool IslandViewAdded => HasIslandView && IslandView.HasParent();

        public bool CloudsViewAdded => HasCloudsView && CloudsView.HasParent();
    }
}
