/*
 * Takes one map section from downloading its bundle to a live view whose events are hooked up, and
 * back again. LoadAsync and CreateAndInitialize both move a private state from None to Loaded to
 * Initialized, or to Failed when the bundle download fails. The async path downloads and builds
 * the view on background threads and finishes on the game thread. The sync path goes ahead only if
 * the bundle is already downloaded. Initialization subscribes to view clicks, sets roads and
 * milestones, and refreshes every city's labels; the unload methods undo this once MarkToUnload is
 * set. Dispose sets a volatile flag that loading checks between its steps.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Assets;
using BB.App.Map.Processors;
using BB.App.Map.Processors.Models;
using BB.App.Map.Processors.Providers;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Stars.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using XLog;
using XLog.Sources;
using NodeExtensions = BB.MonosyneExt.NodeExtensions;

namespace BB.App.Map.Sections
{
    /// <summary>
    /// One holder per section. Callers tell holders apart by Index, which is the value passed to
    /// Initialized and LoadErrorOccurred.
    /// </summary>
    public class MapSectionViewHolder : IDisposable
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IMapContentFactory _contentFactory;
        private readonly IPlatform _platform;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IMapSettings _mapSettings;
        /// <summary>
        /// Built on the game-thread scheduler, so each lambda given to StartNew runs on the game
        /// thread.
        /// </summary>
        private readonly TaskFactory _gameTaskFactory;
        private readonly IMapCityLabelProcessor[] _labelProcessors;
        private readonly IMapMilestoneProcessor _milestonesProcessor;
        private readonly Func<int, ILabelProcessorDataProvider> _labelDataProviderFactory;
        private readonly IRemoteResourceManager _remoteResourceManager;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(MapSectionViewHolder));

        /// <summary>
        /// Moves from None to Loaded to Initialized. Only LoadAssetAsync sets Failed, and only
        /// LoadAsync with retry resets Failed to None. Unloading drops Initialized back to Loaded,
        /// so a later load skips the download and reuses the existing View.
        /// </summary>
        private SectionState _state = SectionState.None;
        public readonly MapSectionData Model;
        /// <summary>
        /// A single-slot semaphore that is public for callers; nothing in this class waits on it.
        /// </summary>
        public readonly SemaphoreSlim ViewCreatingSemaphore = new SemaphoreSlim(1);

        public IMapSectionView View { get; private set; }

        public bool IsInitialized => _state == SectionState.Initialized;
        public bool IsLoadFailed => _state == SectionState.Failed;
        public Exception Error { get; private set; }
        public bool IsSectionVisible;
        /// <summary>
        /// Set by callers. It gates both unload methods, and a load that sees it skips
        /// InitializeSection, so a section about to go never subscribes to view events.
        /// </summary>
        public volatile bool MarkToUnload;
        public int Index;
        
        /// <summary>
        /// Volatile because loading continuations on other threads read it after Dispose may have
        /// set it.
        /// </summary>
        private volatile bool _isDisposed;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<int> Initialized = a => { };
        public event Action<int, Exception> LoadErrorOccurred = (a, b) => { };
        public event Action<int, Vector2D> CityClicked = (a, b) => { };
        public event Action<int> MapMilestoneClicked = a => { };

        public MapSectionViewHolder(MapSectionData model,
                                    IMapCityLabelProcessor[] labelProcessors,
                                    IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
                                    IMapContentFactory contentFactory,
                                    IPlatform platform,
                                    Func<int, ICityFacade> cityFacadeFactory,
                                    ICitiesRepository citiesRepository,
                                    IMapMilestoneProcessor milestonesProcessor,
                                    IMapSettings mapSettings,
                                    Func<int, ILabelProcessorDataProvider> labelDataProviderFactory,
                                    IRemoteResourceManager remoteResourceManager)
        {
            Model = model;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _contentFactory = contentFactory;
            _platform = platform;
            _cityFacadeFactory = cityFacadeFactory;
            _citiesRepository = citiesRepository;
            _milestonesProcessor = milestonesProcessor;
            _mapSettings = mapSettings;
            _gameTaskFactory = new TaskFactory(platform.GameThreadEnvironment.TaskScheduler); 
            _labelProcessors = labelProcessors;
            _labelDataProviderFactory = labelDataProviderFactory;
            _remoteResourceManager = remoteResourceManager;
        }

        public void ShowView()
        {
            if (View != null)
            {
                View.Show();
            }
        }

        public void HideView()
        {
            if (View != null)
            {
                View.Hide();
            }
        }

        /// <summary>
        /// Returns true only when this call reaches Initialized. A section that is already
        /// Initialized falls through every branch and returns false. A Failed section returns false
        /// unless retry is set, in which case it resets to None and downloads again.
        /// </summary>
        public async Task<bool> LoadAsync(bool retry, CancellationToken token)
        {
            if (_state == SectionState.Failed)
            {
                if (retry)
                {
                    _state = SectionState.None;
                }
                else
                {
                    return false;
                }
            }

            if (_state == SectionState.None)
            {
                // On failure LoadAssetAsync sets the state to Failed itself. The Loaded block
                // below is then skipped and the method returns false.
                if (await LoadAssetAsync(Model.Bundle, token).ConfigureAwait(false))
                {
                    _state = SectionState.Loaded;
                }
            }

            if (_state == SectionState.Loaded)
            {
                if (View == null)
                {
                    // If the background result is not IsCompleted, View stays null and the check
                    // below returns false, so a later call tries to build the view again.
                    var viewResult = await AsyncOps.TryOnBackgroundThread(CreateSectionView, token).ConfigureAwait(false);
                    if (viewResult.IsCompleted)
                    {
                        View = viewResult.Result;
                    }
                }

                if (View == null)
                {
                    return false;
                }

                // A view reused after an unload can still be attached. It and its ContentOverlay
                // are detached on the game thread before being initialized again.
                if (View.HasParent() && !_isDisposed)
                {
                    await _gameTaskFactory.StartNew(
                        () =>
                        {
                            // Checked again because the lambda runs later, on the game-thread
                            // scheduler.
                            if (View != null)
                            {
                                View.RemoveFromParent();
                                View.ContentOverlay.RemoveFromParent();
                            }
                        }, token).ConfigureAwait(false);
                }
                
                var initializeResult = await AsyncOps.TryOnBackgroundThread(() =>
                {
                    if (!_isDisposed)
                    {
                        View?.Initilize();
                    }
                }, token).ConfigureAwait(false);

                // Each of these conditions can change while the awaits above are in progress, so
                // they are checked only after Initilize has finished.
                if (!MarkToUnload && !_isDisposed && initializeResult.IsCompleted)
                {
                    var taskResult = await AsyncOps.TryOnBackgroundThread(InitializeSection, token).ConfigureAwait(false);
                    // Resumes on the game thread, so the state change and the Initialized handlers
                    // run there.
                    await SwitchContext.To(_platform.GameThreadEnvironment, false);
                    if (!_isDisposed && taskResult.IsCompleted)
                    {
                        _state = SectionState.Initialized;
                        Initialized(Index);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Does on the caller's thread what LoadAsync does, but never downloads. If the bundle is
        /// not already downloaded the state stays None and it returns false. A Failed section
        /// always returns false, because nothing here resets it.
        /// </summary>
        public bool CreateAndInitialize(CancellationToken token)
        {
            if (_state == SectionState.Failed)
            {
                return false;
            }

            if (_state == SectionState.None)
            {
                if (_remoteResourceManager.IsDownloaded(Model.Bundle))
                {
                    _state = SectionState.Loaded;
                }
            }
            
            if (_state == SectionState.Loaded)
            {
                if (View == null)
                {
                    View = CreateSectionView();
                }

                if (View.HasParent() && !_isDisposed)
                {
                    View.RemoveFromParent();
                    View.ContentOverlay.RemoveFromParent();
                }
                
                if (!_isDisposed)
                {
                    View.Initilize();
                }

                if (!MarkToUnload && !_isDisposed)
                {
                    InitializeSection();

                    if (!_isDisposed)
                    {
                        _state = SectionState.Initialized;
                        Initialized(Index);
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Returns true whenever MarkToUnload is set, even if there was nothing to tear down. The
        /// state drops to Loaded before the first await, so a second call made meanwhile skips the
        /// teardown.
        /// </summary>
        public async Task<bool> UnloadAsync()
        {
            if (MarkToUnload)
            {
                if (_state == SectionState.Initialized)
                {
                    _state = SectionState.Loaded;
                    DeinitializeSection();
                    
                    // View teardown runs on the game thread after DeinitializeSection has already
                    // unsubscribed the view's events and returned its labels.
                    await _gameTaskFactory.StartNew(() =>
                    {
                        View.Deinitilize();
                        View.UnloadContentHierarchy();
                    });
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Synchronous form of UnloadAsync. It tears down on the caller's thread and reports
        /// nothing back.
        /// </summary>
        public void Unload()
        {
            if (MarkToUnload)
            {
                if (_state == SectionState.Initialized)
                {
                    _state = SectionState.Loaded;
                    DeinitializeSection();
                        
                    View.Deinitilize();
                    View.UnloadContentHierarchy();
                }
            }
        }

        /// <summary>
        /// Builds one parameter object from the city's data provider, its facade and the labels the
        /// view holds for it, and passes it to every label processor's UpdateValue.
        /// </summary>
        public void UpdateCityAchievements(int cityId)
        {
            if (View == null)
            {
                return;
            }

            var dataProvider = _labelDataProviderFactory(cityId);
            var cityFacade = _cityFacadeFactory(cityId);
            var updateParams = new MapCityProcessorUpdateParams(dataProvider, cityFacade, View.GetLabelsForCity(cityId));

            _labelProcessors.ForEach(p => p.UpdateValue(updateParams));
        }

        public void UpdateCityLabels(int cityId)
        {
            Log.Debug($"UpdateCityLabels: {cityId}");
            if (View == null)
            {
                Log.Debug("View is null");
                return;
            }

            var cityFacade = _cityFacadeFactory(cityId);
            var dataProvider = _labelDataProviderFactory(cityId);
            var labels = View.GetLabelsForCity(cityId);
            // A true CityLockedData value sends the city down the LockCity path, and the lock
            // parameters carry the facade's UnlockLevel. Otherwise UnlockCity runs, and it also
            // refreshes achievements.
            var isUnlocked = dataProvider.GetData<CityLockedData>().Value;
            
            if (isUnlocked)
            {
                Log.Debug($"City {cityId} is unlocked");
                LockCity(cityId, cityFacade, labels);
            }
            else
            {
                Log.Debug($"City {cityId} is locked");
                UnlockCity(cityId, labels);
            }

            // Only facades reporting SupportsBonusRoomOnMap get a bonus label.
            if (cityFacade.SupportsBonusRoomOnMap)
            {
                SetupBonusCityLabel(cityId, cityFacade);
            }
        }

        /// <summary>
        /// Hides the city's road while its facade reports Locked and shows it otherwise; before a
        /// view exists it does nothing.
        /// </summary>
        public void UpdateRoad(int cityId)
        {
            if (View == null)
            {
                return;
            }

            var key = _cityFacadeFactory(cityId).Locked;

            if (key)
            {
                View.HideRoad(cityId);
            }
            else
            {
                View.ShowRoad(cityId);
            }
        }

        public void UpdateMilestone(int milestoneId)
        {
            if (View == null)
            {
                return;
            }

            // Milestones this section's view does not contain are ignored.
            if (View.TryGetMilestoneView(milestoneId, out var milestoneView))
            {
                _milestonesProcessor.Update(milestoneId, milestoneView);
            }
        }

        /// <summary>
        /// Reuses the city's existing IBonusView label if there is one. Otherwise it takes a new
        /// label from the content factory, the high-roller label for the HighRoller category and
        /// the plain bonus label for any other, and attaches it under cityId with the bonus city's
        /// id. Title, lock state and click action are refreshed on every call. Clicks report the
        /// bonus city's id, not cityId.
        /// </summary>
        private void SetupBonusCityLabel(int cityId, ICityFacade cityFacade)
        {
            if (cityFacade.TryGetBonusCityFacade(out var bonusCityFacade))
            {
                var bonusCity = bonusCityFacade.City;
                
                var label = View.GetLabelForCity<IBonusView>(cityId);
                if (label == null)
                {
                    
                    label = bonusCity.Category == CityCategory.HighRoller ?
                        _contentFactory.TakeHighRollerLabel() : _contentFactory.TakeBonusLabel();
                    View.AttachLabel(cityId, bonusCity.Id, label);
                }

                label.Title = bonusCity.Name;
                label.Locked = bonusCityFacade.Locked;
                label.ClickAction = p => OnCityClicked(bonusCity.Id, p);
            }
        }

        private void LockCity(int cityId, ICityFacade cityFacade, IReadOnlyList<ILabelView> labels)
        {
            Log.Debug($"LockCity: {cityId}");
            View.LockCity(cityId);

            // UnlockLevel comes from the city's own facade and reaches every label processor
            // through ProcessLock.
            var lockParameters = new MapCityProcessorLockParams(cityId, View, labels, cityFacade.UnlockLevel);
            _labelProcessors.ForEach(p => p.ProcessLock(lockParameters));
        }

        private void UnlockCity(int cityId, IReadOnlyList<ILabelView> labels)
        {
            Log.Debug($"UnlockCity: {cityId}");
            View.UnlockCity(cityId);

            var unlockParameters = new MapCityProcessorUnlockParams(cityId, View, labels);
            _labelProcessors.ForEach(p => p.ProcessUnlock(unlockParameters));
            // The unlock path alone goes on to refresh achievement values, which builds a fresh
            // data provider and facade for the city.
            UpdateCityAchievements(cityId);
        }
        
        /// <summary>
        /// Can run on a background thread when called through LoadAsync. Each city in the model is
        /// set up with its facade's IsAvailable value before the view is returned.
        /// </summary>
        private IMapSectionView CreateSectionView()
        {
            var section = _contentFactory.CreateSection(Model.Scene);

            foreach (var cityModel in Model.Cities)
            {
                var cityFacade = _cityFacadeFactory.Invoke(cityModel.Id);
                var available = cityFacade.IsAvailable;
                section.InitializeCity(cityModel.Id, available);
            }

            return section;
        }

        /// <summary>
        /// Subscribes to the view's click events and then sets it up; DeinitializeSection undoes
        /// both. Roads are changed only for ids the cities repository contains, and any other road
        /// ids keep their current visibility. Milestones are initialized before labels are
        /// refreshed.
        /// </summary>
        private void InitializeSection()
        {
            View.CityClicked += OnCityClicked;
            View.MapMilestoneClicked += OnMilestoneClicked;

            View.WithAnimation(_mapSettings.AnimationEnabled);

            foreach (var id in View.RoadIds)
            {
                if (_citiesRepository.Contains(id))
                {
                    if (_cityFacadeFactory(id).Locked)
                    {
                        View.HideRoad(id);
                    }
                    else
                    {
                        View.ShowRoad(id);
                    }
                }
            }
            
            _milestonesProcessor.InitializeSectionMilestones(View);

            foreach (var cityModel in Model.Cities)
            {
                UpdateCityLabels(cityModel.Id);
            }
        }

        private void DeinitializeSection()
        {
            _milestonesProcessor.DeinitializeSectionMilestones(View);

            // Without these unsubscriptions, a view reused by a later load would raise each click
            // twice, because InitializeSection subscribes again.
            View.CityClicked -= OnCityClicked;
            View.MapMilestoneClicked -= OnMilestoneClicked;

            // Stripped labels go back to the content factory, which is also where
            // SetupBonusCityLabel takes new labels from.
            foreach (var label in View.StripLabels())
            {
                _contentFactory.ReturnLabel(label);
            }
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
        /// On success Error is cleared. On failure the command's Error is stored, the state becomes
        /// Failed, and LoadErrorOccurred is raised with this holder's Index before false is
        /// returned.
        /// </summary>
        private async Task<bool> LoadAssetAsync(string bundle, CancellationToken token)
        {
            var result = await _downloadRemoteResourceCommand.DownloadAsync(bundle, DownloadSettings.Default, token);
            if (result)
            {
                Error = null;
            }
            else
            {
                var error = _downloadRemoteResourceCommand.Error;
                Error = error;
                
                _state = SectionState.Failed;
                LoadErrorOccurred(Index, error);
            }

            return result;
        }

        /// <summary>
        /// The flag is set before the view is disposed, so loading steps that check it afterwards
        /// stop. View may be null here.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;
            View.DisposeIfNotNull();
        }

        /// <summary>
        /// Private lifecycle states; see the _state field for the transitions allowed between them.
        /// </summary>
        private enum SectionState
        {
            None,
            Failed,
            Loaded,
            Initialized
        }
    }
}
