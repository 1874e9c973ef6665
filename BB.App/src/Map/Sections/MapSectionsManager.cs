/*
 * Keeps one view holder per map section and decides which sections are shown, loaded and unloaded,
 * and how far the map may scroll. The constructor builds the holders from the enumerator's list.
 * Initialize must then be called with the map view before anything touches the map, and it creates
 * the visible sections synchronously. Each visibility change shows or hides views, queues async
 * loads inside a preload window and unloads outside it. It then recomputes a lock range that is
 * handed to the top and bottom scroll blocks, with clouds and errors at its edges. Holder events
 * drive relocking, error display and retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Assets;
using BB.App.Map.Views;
using BB.Assets;
using BB.Features.DeviceTypeMetrics;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using DynamicConfig;
using Monosyne;
using Monosyne.Threading;

namespace BB.App.Map.Sections
{
    public class MapSectionsManager : IMapSectionsManager, IDisposable
    {
        /// <summary>
        /// The lock range reaches this many sections past the loaded part on each side.
        /// </summary>
        private const int SectionsLockOffset = 1;
        
        private readonly IThreadGuard _threadGuard;
        private readonly IMapContentFactory _contentFactory;
        private readonly IOperationsPerformanceCollector _performanceCollector;
        private readonly IReadOnlyList<MapSectionData> _sectionsData;
        private readonly MapSectionViewHolder[] _holders;
        private readonly int _preloadSections;
        /// <summary>
        /// Indices 0 to holder count minus one; NormalizeRange clamps ranges to it.
        /// </summary>
        private readonly IntRange _fullRange;
        
        /// <summary>
        /// Preloaded holds the sections that should have content, lock is the range given to the
        /// scroll blocks, and visible holds the sections whose views are shown. Lock stays empty
        /// (HasValue false) until the first pass that loads sections.
        /// </summary>
        private IntRange _preloadedRange = IntRange.Empty;
        private IntRange _lockRange = IntRange.Empty;
        private IntRange _visibleRange = IntRange.Empty;

        private IMapView _map;
        private CancellationTokenSource _cancellation;

        private ScrollBlock _topScrollBlock;
        private ScrollBlock _bottomScrollBlock;

        /// <summary>
        /// The empty default handlers let these events be raised without null checks.
        /// </summary>
        public event Action<int, Vector2D> CityClicked = delegate {  };
        public event Action<int> MapMilestoneClicked = delegate {  };
        public event Action<Exception> SectionLoadFailed = delegate {};

        public MapSectionsManager(
            IThreadGuard threadGuard,
            IDynamicConfig config,
            IMapContentFactory contentFactory,
            IMapSectionEnumerator sectionEnumerator,
            IOperationsPerformanceCollector performanceCollector,
            Func<MapSectionData, MapSectionViewHolder> mapSectionViewHolderFactory
        )
        {
            _threadGuard = threadGuard;
            _contentFactory = contentFactory;
            _performanceCollector = performanceCollector;
            _sectionsData = sectionEnumerator.GetSections();
            
            _holders = new MapSectionViewHolder[_sectionsData.Count];
            for (var i = 0; i < _holders.Length; i++)
            {
                var mapSectionViewHolder = mapSectionViewHolderFactory(_sectionsData[i]);
                // Index is set to the holder's slot; SectionInitialized and
                // OnSectionLoadErrorOccurred use the index they receive to look up _holders and
                // compare it with the lock bounds.
                mapSectionViewHolder.Index = i;
                mapSectionViewHolder.Initialized += SectionInitialized;
                mapSectionViewHolder.CityClicked += OnCityClicked;
                mapSectionViewHolder.MapMilestoneClicked += OnMilestoneClicked;
                mapSectionViewHolder.LoadErrorOccurred += OnSectionLoadErrorOccurred;
                _holders[i] = mapSectionViewHolder;
            }
            
            // A config value below 1 is raised to 1, so the preload window always reaches at least
            // one section beyond the visible range before clamping.
            _preloadSections = Math.Max(1, config.Get<int>("map:preload_sections"));
            
            _fullRange = new IntRange(0, _holders.Length - 1);
        }

        /// <summary>
        /// Throws until Initialize has set _map.
        /// </summary>
        public float SectionHeight => _map.SectionHeight;

        /// <summary>
        /// Uses the map's current visible range as both the visible and the preloaded range and
        /// creates those sections synchronously; the lock range stays empty until a later pass
        /// loads sections. The linked token source lets Deinitialize cancel pending work without
        /// cancelling the caller's token.
        /// </summary>
        public void Initialize(IMapView mapView, CancellationToken token)
        {
            _map = mapView;
            _cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);

            _topScrollBlock = new TopScrollBlock(_map, _contentFactory);
            _bottomScrollBlock = new BottomScrollBlock(_map, _contentFactory);

            _topScrollBlock.Retry += OnRetry;
            _bottomScrollBlock.Retry += OnRetry;
            
            var sections = _map.CurrentVisibleRange;
            
            _visibleRange = sections;
            _preloadedRange = sections;

            ProcessSectionsVisibility(_visibleRange);

            var sectionsCount = sections.To - sections.From + 1;
            
            // Reports the average time per section, e.g. 90 ms for 3 sections gives 30.
            using (MeasurementHelper.Measure(elapsed => InstrumentSectionsCreated(elapsed, sectionsCount)))
            {
                for (var i = sections.From; i <= sections.To; i++)
                {
                    AddSection(i);
                }
            }
        }

        /// <summary>
        /// Direction is how far the last visible index moved: 3..5 changing to 4..6 gives 1, so
        /// loads are started from low to high index; zero or a negative value starts them from high
        /// to low.
        /// </summary>
        public Task OnSectionsVisibilityChangedAsync(IntRange sectionsRange, bool loadSections = true)
        {
            var direction = sectionsRange.To - _visibleRange.To;
            return OnSectionsVisibilityChangedInternalAsync(sectionsRange, loadSections, direction, false);
        }

        private void InstrumentSectionsCreated(TimeSpan elapsed, int sectionsCount)
        {
            _performanceCollector.CollectMapSectionsCreated(elapsed.TotalMilliseconds / sectionsCount);
        }

        private Task OnSectionsVisibilityChangedInternalAsync(IntRange sectionsRange, bool loadSections, int direction, bool retry)
        {
            _visibleRange = sectionsRange;
            ProcessSectionsVisibility(_visibleRange);

            if (loadSections)
            {
                // E.g. visible 0..1 with _preloadSections 2 widens to -2..3 and is clamped to
                // 0..3.
                _preloadedRange = GetPreloadRange(sectionsRange);
            }
            else
            {
                // Without loading, only the visible sections are kept, everything else is queued
                // for unloading and the lock range is left as it is.
                _preloadedRange = sectionsRange;
            }

            var processingTasks = new List<Task>(_holders.Length);
            
            // Each async call runs until its first await before returning, so queuing order is
            // also the order in which holders set MarkToUnload and request their semaphores.
            DelegateSectionsForRemoving(_preloadedRange, processingTasks);
            DelegateSectionsForAdding(_preloadedRange, processingTasks, retry, direction);

            if (loadSections)
            {
                // With an existing lock, the loaded block is searched from the old lock range, so
                // the lock moves on from where it stood; only the first pass starts from the new
                // visible range.
                if (_lockRange.HasValue)
                {
                    // Relocking here must happen on the Unity thread, which the guard checks.
                    _threadGuard.EnsureThread(ThreadGuard.ThreadType.Unity);
                    var visibleRangeLoadingLock = _lockRange;
                    var loadedRange = GetLoadedRangeOut(visibleRangeLoadingLock);
                    _lockRange = LockMapInRange(visibleRangeLoadingLock, loadedRange);
                }
                else
                {
                    var loadedRange = GetLoadedRangeOut(sectionsRange);
                    _lockRange = LockMapInRange(sectionsRange, loadedRange);
                }
            }
            
            return Task.WhenAll(processingTasks);
        }

        /// <summary>
        /// Jumps to the last section holding the city, or a bonus-available city whose child it is;
        /// returns false when none matches.
        /// </summary>
        public bool ScrollToCity(int cityId)
        {
            if (TryGetCitySectionIndex(cityId, out var sectionIndex))
            {
                _map.GoToSection(sectionIndex);
                return true;
            }
            return false;
        }

        public async Task<bool> ScrollToCityAsync(int cityId)
        {
            if (TryGetCitySectionIndex(cityId, out var sectionIndex))
            {
                await _map.ScrollToSectionAsync(sectionIndex, CancellationToken.None);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Focus changes reach only a section whose view exists.
        /// </summary>
        public void AddFocusToCity(int cityId)
        {
            if(TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                holder.View?.AddFocusToCity(cityId);
            }
        }

        public void RemoveFocusFromCity(int cityId)
        {
            if (TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                holder.View?.RemoveFocusFromCity(cityId);
            }
        }

        /// <summary>
        /// Unlike the focus calls, this forwards to the holder whether or not its view exists.
        /// </summary>
        public void UpdateCityAchievements(int cityId)
        {
            if (TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                holder.UpdateCityAchievements(cityId);
            }
        }
        
        public void UpdateCityLabels(int cityId)
        {
            if (TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                holder.UpdateCityLabels(cityId);
            }
        }

        public void UpdateCityRoad(int cityId)
        {
            if(TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                holder.UpdateRoad(cityId);
            }
        }
        
        /// <summary>
        /// Milestones are found only in initialized holders, since their ids are read from the
        /// view.
        /// </summary>
        public void UpdateMapMilestone(int milestoneId)
        {
            if (TryGetMapSectionHolderByMilestoneId(milestoneId, out var holder))
            {
                holder.UpdateMilestone(milestoneId);
            }
        }

        /// <summary>
        /// Passes the linked token, which Deinitialize cancels.
        /// </summary>
        public Task ScrollAsync(float offset)
        {
            return _map.ScrollAsync(offset, _cancellation.Token);
        }

        /// <summary>
        /// True only when the city's holder is initialized and has a view.
        /// </summary>
        public bool TryGetMapSectionViewByCityId(int cityId, out IMapSectionView view)
        {
            view = null;
            
            if (TryGetMapSectionHolderByCityId(cityId, out var holder))
            {
                if (holder.IsInitialized)
                {
                    view = holder.View;
                }
            }

            return view != null;
        }
        
        public bool TryGetMapSectionViewByMilestoneId(int milestoneId, out IMapSectionView view)
        {
            view = null;
            
            if (TryGetMapSectionHolderByMilestoneId(milestoneId, out var holder))
            {
                if (holder.IsInitialized)
                {
                    view = holder.View;
                }
            }

            return view != null;
        }

        /// <summary>
        /// Cancels first, so AddSectionAsync calls that resume afterwards take their cancelled
        /// branch; then drops the scroll blocks and unloads every section synchronously. Initialize
        /// must have run, because _cancellation is used without a null check.
        /// </summary>
        public void Deinitialize()
        {
            _cancellation.Cancel();
            
            if (_topScrollBlock != null)
            {
                _topScrollBlock.Retry -= OnRetry;
                _topScrollBlock.Dispose();
            }
            
            if (_bottomScrollBlock != null)
            {
                _bottomScrollBlock.Retry -= OnRetry;
                _bottomScrollBlock.Dispose();
            }
            
            RemoveSections();
        }

        /// <summary>
        /// Only detaches from and disposes the holders; map and scroll-block cleanup belongs to
        /// Deinitialize.
        /// </summary>
        public void Dispose()
        {
            foreach (var holder in _holders)
            {
                holder.Initialized -= SectionInitialized;
                holder.CityClicked -= OnCityClicked;
                holder.MapMilestoneClicked -= OnMilestoneClicked;
                holder.LoadErrorOccurred -= OnSectionLoadErrorOccurred;
                holder.Dispose();
            }
        }

        private void RemoveSections()
        {
            for (var i = 0; i < _holders.Length; i++)
            {
                RemoveSection(i);
            }
        }

        /// <summary>
        /// Matches only the cities a section holds directly; child cities reached through a bonus,
        /// which TryGetCitySectionIndex accepts, do not match here.
        /// </summary>
        private bool TryGetMapSectionHolderByCityId(int cityId, out MapSectionViewHolder holder)
        {
            holder = _holders.FirstOrDefault(x => x.Model.Cities.Any(c => c.Id == cityId));
            return holder != null;
        }
        
        private bool TryGetMapSectionHolderByMilestoneId(int milestoneId, out MapSectionViewHolder holder)
        {
            holder = _holders.FirstOrDefault(x => x.IsInitialized && x.View.MilestoneIds.Contains(milestoneId));
            return holder != null;
        }

        /// <summary>
        /// A section that finishes loading outside the visible range is hidden at once. With a lock
        /// present, the map is relocked only when every holder in the loaded block around the old
        /// lock is initialized; that test fails when none is, because GetLoadedRange then returns
        /// only the uninitialized last index.
        /// </summary>
        private void SectionInitialized(int index)
        {
            var holder = _holders[index];
            if (!_visibleRange.IsIn(index))
            {
                holder.HideView();
            }

            if (_lockRange.HasValue)
            {
                var oldLimitRange = _lockRange;

                var areRangeSectionsInitialized = true;
                var loadedRange = GetLoadedRangeOut(oldLimitRange);
                
                for (var i = loadedRange.From; i <= loadedRange.To; i++)
                {
                    areRangeSectionsInitialized = areRangeSectionsInitialized && _holders[i].IsInitialized;
                }

                if (areRangeSectionsInitialized)
                {
                    _lockRange = LockMapInRange(oldLimitRange, loadedRange);
                }
            }
        }

        /// <summary>
        /// The new lock is the loaded part of the preloaded range, widened by SectionsLockOffset
        /// and clamped: preloaded 2..7 with loaded 0..5 gives 2..5, then 1..6. ShowClouds is async
        /// void, so this returns before a block that first hides its clouds has applied the new
        /// range.
        /// </summary>
        private IntRange LockMapInRange(IntRange oldLockRange, IntRange loadedRange)
        {
            var lockRange = NormalizeRange(_preloadedRange.Fit(loadedRange.From, loadedRange.To).Widen(SectionsLockOffset));
            ShowClouds(_topScrollBlock, oldLockRange, lockRange, loadedRange);
            ShowClouds(_bottomScrollBlock, oldLockRange, lockRange, loadedRange);

            return lockRange;
        }

        private void ProcessSectionsVisibility(IntRange sectionsRange)
        {
            for (var i = 0; i < _holders.Length; ++i)
            {
                if (sectionsRange.IsIn(i))
                {
                    _holders[i].ShowView();
                }
                else
                {
                    _holders[i].HideView();
                }
            }
        }

        /// <summary>
        /// Each task starts at once, so this order decides which holder begins loading first.
        /// </summary>
        private void DelegateSectionsForAdding(IntRange sections, List<Task> processingTasks, bool retry, int direction)
        {
            if (direction > 0)
            {
                for (var section = sections.From; section <= sections.To; section++)
                {
                    processingTasks.Add(AddSectionAsync(retry, section));
                }
            }
            else
            {
                for (var section = sections.To; section >= sections.From; section--)
                {
                    processingTasks.Add(AddSectionAsync(retry, section));
                }
            }
        }

        /// <summary>
        /// Every section outside the range is queued, whether loaded or not; RemoveSectionAsync
        /// checks for a missing view before touching the map.
        /// </summary>
        private void DelegateSectionsForRemoving(IntRange currentSections, List<Task> processingTasks)
        {
            for (var section = 0; section < currentSections.From; section++)
            {
                processingTasks.Add(RemoveSectionAsync(section));
            }

            for (var section = currentSections.To + 1; section < _holders.Length; section++)
            {
                processingTasks.Add(RemoveSectionAsync(section));
            }
        }

        /// <summary>
        /// Clearing MarkToUnload before waiting makes an earlier RemoveSectionAsync that is still
        /// waiting on the same semaphore skip its unload. After a successful load the view is added
        /// on the game thread; if Deinitialize cancelled meanwhile, it is removed and disposed
        /// instead. IsSectionVisible keeps a view from being added twice.
        /// </summary>
        private async Task AddSectionAsync(bool retry, int index)
        {
            var holder = _holders[index];
            holder.MarkToUnload = false;

            using (await holder.ViewCreatingSemaphore.LockAsync())
            {
                var result = await holder.LoadAsync(retry, _cancellation.Token);

                if (result)
                {
                    await holder.View.Content.Game.GameThreadEnvironment.SwitchTo();
                    
                    if (!_cancellation.IsCancellationRequested)
                    {
                        if (!holder.IsSectionVisible)
                        {
                            _map.AddSectionWithOverlay(index, holder.View, false);
                            holder.IsSectionVisible = true;
                        }
                    }
                    else
                    {
                        _map.RemoveSection(index, holder.View);
                        holder.View.DisposeIfNotNull();
                    }
                }
            }
        }

        /// <summary>
        /// MarkToUnload is set before waiting and checked again under the semaphore, so a later
        /// AddSectionAsync for the same section cancels this removal. If UnloadAsync reports false
        /// and a view remains, that view is put back on the map.
        /// </summary>
        private async Task RemoveSectionAsync(int index)
        {
            var holder = _holders[index];
            holder.MarkToUnload = true;
            
            using (await holder.ViewCreatingSemaphore.LockAsync(default))
            {
                if (holder.MarkToUnload)
                {
                    if (holder.View != null && holder.View.HasParent())
                    {
                        _threadGuard.EnsureThread(ThreadGuard.ThreadType.Unity);
                        _map.RemoveSection(index, holder.View);
                    }

                    holder.IsSectionVisible = false;
                    if (!await holder.UnloadAsync())
                    {
                        if (holder.View != null)
                        {
                            _map.AddSectionWithOverlay(index, holder.View, false);
                            holder.IsSectionVisible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart of AddSectionAsync, used by Initialize; it creates and
        /// initializes the view within the call.
        /// </summary>
        private void AddSection(int index)
        {
            var holder = _holders[index];
            holder.MarkToUnload = false;

            if (holder.CreateAndInitialize(_cancellation.Token))
            {
                if (!_cancellation.IsCancellationRequested)
                {
                    if (!holder.IsSectionVisible)
                    {
                        _map.AddSectionWithOverlay(index, holder.View, false);
                        holder.IsSectionVisible = true;
                    }
                }
                else
                {
                    _map.RemoveSection(index, holder.View);
                    holder.View.DisposeIfNotNull();
                }
            }
        }

        /// <summary>
        /// Synchronous removal used by Deinitialize; it takes no semaphore and ignores whether
        /// unloading succeeded.
        /// </summary>
        private void RemoveSection(int index)
        {
            var holder = _holders[index];
            if (holder.View != null && holder.View.HasParent())
            {
                _map.RemoveSection(index, holder.View);
            }
            
            holder.IsSectionVisible = false;
            holder.MarkToUnload = true;
            holder.Unload();
        }
        
        /// <summary>
        /// LastIndexOf picks the highest matching section index; -1 means no section holds the
        /// city.
        /// </summary>
        private bool TryGetCitySectionIndex(int cityId, out int citySectionIndex)
        {
            citySectionIndex = _sectionsData.LastIndexOf(x => x.Cities.Any(c => c.Id == cityId || (c.BonusAvailable && c.ChildCityId == cityId)));
            return citySectionIndex != -1;
        }

        /// <summary>
        /// Extends the block from GetLoadedRange outward over neighbouring initialized holders, up
        /// to the ends of the map. E.g. range 3..7 with holders 2..6 initialized: GetLoadedRange
        /// gives 3..6, index 2 adds one before, index 7 stops the other side, result 2..6.
        /// </summary>
        private IntRange GetLoadedRangeOut(IntRange range)
        {
            int prevOffset = 0, nextOffset = 0;

            range = GetLoadedRange(range);

            var previousLockRangeIndex = range.From - 1;
            for (var index = previousLockRangeIndex; index >= _fullRange.From; index--)
            {
                if (!_holders[index].IsInitialized)
                {
                    break;
                }
                prevOffset++;
            }

            var nextLockRangeIndex = range.To + 1;
            for (var index = nextLockRangeIndex; index <= _fullRange.To; index++)
            {
                if (!_holders[index].IsInitialized)
                {
                    break;
                }
                nextOffset++;
            }

            return range.Widen(prevOffset, nextOffset);
        }

        /// <summary>
        /// Finds the first run of initialized holders in range: skips uninitialized ones from From,
        /// stopping at To at the latest, then extends while holders stay initialized. E.g. 3..7
        /// with only 5 and 6 initialized gives 5..6; with none initialized it gives 7..7.
        /// </summary>
        private IntRange GetLoadedRange(IntRange range)
        {
            var newFrom = range.From;
            var newTo = range.To;
            
            for (var i = range.From; i < range.To; i++)
            {
                if (_holders[i].IsInitialized)
                {
                    break;
                }
                newFrom++;
            }

            for (var i = newFrom + 1; i <= range.To; i++)
            {
                if (!_holders[i].IsInitialized)
                {
                    newTo = i - 1;
                    break;
                }
            }

            return new IntRange(newFrom, newTo);
        }
        
        /// <summary>
        /// Clouds are hidden first when the block's limit index moved or now lies in the loaded
        /// range. The map is then blocked at the new lock, and if clouds are allowed and the limit
        /// section is visible, scrolling stops, clouds show, and a failed load's error is shown as
        /// well.
        /// </summary>
        private async void ShowClouds(
            ScrollBlock scrollBlock,
            IntRange oldLockRange,
            IntRange newLockRange,
            IntRange loadedRange
        )
        {
            var oldLimitIndex = scrollBlock.GetLimitIndex(oldLockRange);
            var newLimitIndex = scrollBlock.GetLimitIndex(newLockRange);

            if (oldLimitIndex != newLimitIndex || loadedRange.IsIn(newLimitIndex))
            {
                await scrollBlock.HideCloudsAsync();
            }

            scrollBlock.BlockMap(newLockRange);

            if (scrollBlock.CanShowClouds(newLockRange, loadedRange) && _visibleRange.IsIn(newLimitIndex))
            {
                _map.CancelScroll();
                scrollBlock.ShowClouds(newLockRange);

                var sectionHolder = _holders[newLimitIndex];
                if (sectionHolder.IsLoadFailed)
                {
                    scrollBlock.ShowError(sectionHolder.Error);
                }
            }
        }

        private IntRange GetPreloadRange(IntRange sectionsRange)
        {
            var preloadSectionsRange = sectionsRange.Widen(_preloadSections);
            return NormalizeRange(preloadSectionsRange);
        }

        private IntRange NormalizeRange(IntRange range)
        {
            return range.Fit(_fullRange.From, _fullRange.To);
        }

        private void OnCityClicked(int id, Vector2D position)
        {
            CityClicked(id, position);
        }

        private void OnMilestoneClicked(int id)
        {
            MapMilestoneClicked(id);
        }

        /// <summary>
        /// The top block retries with direction 1 (ascending loads), the bottom one with -1; the
        /// retry flag reaches each holder's LoadAsync.
        /// </summary>
        private async void OnRetry(ScrollBlock scrollBlock)
        {
            var direction = scrollBlock is TopScrollBlock ? 1 : -1;
            await OnSectionsVisibilityChangedInternalAsync(_map.CurrentVisibleRange, true, direction, true);
        }

        /// <summary>
        /// An error at the lock range's last index goes to the top block, and one at its first
        /// index goes to the bottom block. Errors elsewhere, or before any lock exists, only raise
        /// SectionLoadFailed.
        /// </summary>
        private void OnSectionLoadErrorOccurred(int index, Exception exception)
        {
            if (_lockRange.HasValue)
            {
                var lockRange = _lockRange;
                ScrollBlock scrollBlock = null;
                if (index == lockRange.To)
                {
                    scrollBlock = _topScrollBlock;
                }
                else if (index == lockRange.From)
                {
                    scrollBlock = _bottomScrollBlock;
                }
                
                scrollBlock?.ShowError(exception);
            }

            SectionLoadFailed(exception);
        }
    }
}
