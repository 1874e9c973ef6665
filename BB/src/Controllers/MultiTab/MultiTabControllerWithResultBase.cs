/*
 * Switches a controller among tabs keyed by TTabKey, keeping one active child controller and,
 * depending on each tab's TabConfiguration, caching stopped ones. Subclasses supply a builder for
 * each tab. ActivateInitialTab builds one synchronously, while ActivateTabAsync builds one or
 * takes it from the cache, runs an optional transition, then stops the old controller, caching or
 * removing it, and starts the new one. PreinitializeTab fills the cache ahead of use and
 * InvalidateCache empties it. Disposal runs the subclass hook before disposing the cached
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core;
using Monosyne;

namespace BB.Controllers.MultiTab
{
    public abstract class MultiTabControllerWithResultBase<TTabKey> : MultiTabControllerWithResultBase<TTabKey, Unit>
    {
        protected MultiTabControllerWithResultBase(ITabConfigurationsProvider<TTabKey> configurationsProvider) :
            base(configurationsProvider)
        {
        }
    }

    public abstract class MultiTabControllerWithResultBase<TTabKey, TResult> : ControllerWithResultBase<TResult>
    {
        /// <summary>
        /// Holds controllers built ahead of time or stopped when their tab was left. Activating a
        /// tab takes its entry out, so reuse hands over the same instance.
        /// </summary>
        private readonly Dictionary<TTabKey, ControllerBase> _cache = new Dictionary<TTabKey, ControllerBase>();
        private readonly ITabConfigurationsProvider<TTabKey> _configurationsProvider;
        private ControllerBase _activeController;

        protected abstract IControllerBuilder GetControllerBuilder(TTabKey tabKey, bool isInitial);
        protected abstract void OnDisposeInternal();

        protected MultiTabControllerWithResultBase(ITabConfigurationsProvider<TTabKey> configurationsProvider)
        {
            _configurationsProvider = configurationsProvider;
        }

        protected TTabKey ActiveTab { get; private set; }

        protected sealed override void OnDispose()
        {
            OnDisposeInternal();
            foreach (var cachedController in _cache.Values)
            {
                cachedController.Dispose();
            }
        }

        protected ControllerBase ActivateInitialTab(TTabKey tabKey)
        {
            // Built synchronously with isInitial true and never taken from the cache; unlike
            // ActivateTabAsync, no Start call is made here.
            _activeController = GetControllerBuilder(tabKey, true).BuildBase();
            ActiveTab = tabKey;
            AddController(_activeController);

            OnTabActivated(tabKey);

            return _activeController;
        }

        protected async Task ActivateTabAsync(TTabKey tabKey, Func<Task> transition = default)
        {
            var controllerResult = await CreateAndAddNewControllerAsync(tabKey);

            // A result that is not completed means the build failed while the controller was
            // stopping. Nothing was added, and the current tab stays active.
            if (!controllerResult.IsCompleted)
            {
                return;
            }

            // The transition runs while the new controller is already added but the old one is
            // still active, so both exist during it.
            if (transition != null)
            {
                await transition();
            }

            // The old controller is stopped and put aside before the new one starts, so a tab's
            // controller is never running while its successor starts.
            StopAndCacheActiveController();
            _activeController = controllerResult.Result;
            ActiveTab = tabKey;

            _activeController.Start();

            OnTabActivated(tabKey);
        }

        protected virtual void OnTabActivated(TTabKey tabKey)
        {
        }

        protected void InvalidateCache()
        {
            // Each cached controller is removed with the flag true before the dictionary is
            // cleared. _activeController itself is not touched here.
            foreach (var cachedController in _cache.Values)
            {
                RemoveController(cachedController, true);
            }

            _cache.Clear();
        }

        protected void PreinitializeTab(TTabKey tabKey)
        {
            // Repeated calls for the same tab build only once; the controller is built with
            // isInitial false and not started.
            if (!_cache.ContainsKey(tabKey))
            {
                _cache[tabKey] = GetControllerBuilder(tabKey, false).BuildBase();
            }
        }

        private async Task<OperationResult<ControllerBase>> CreateAndAddNewControllerAsync(TTabKey tabKey)
        {
            ControllerBase controller;

            // The cached entry is reused as is; it is removed from the cache on reuse.
            if (!_cache.TryGetValue(tabKey, out controller))
            {
                try
                {
                    controller = await GetControllerBuilder(tabKey, false).BuildBaseAsync();
                }
                catch
                {
                    // A failure during shutdown becomes an empty result instead of an exception;
                    // any other failure is rethrown to the caller.
                    if (StopToken.IsCancellationRequested)
                    {
                        return new OperationResult<ControllerBase>();
                    }

                    throw;
                }
            }
            else
            {
                _cache.Remove(tabKey);
            }

            AddController(controller);
            return new OperationResult<ControllerBase>(controller);
        }

        private void StopAndCacheActiveController()
        {
            // The first tab may come through ActivateTabAsync; there is no active tab to stop yet.
            if (_activeController == null)
            {
                return;
            }

            // Get indexes a dictionary, so a tab without a registered configuration throws
            // KeyNotFoundException here.
            if (_configurationsProvider.Get(ActiveTab).IsCacheEnabled)
            {
                _activeController.Stop();
                RemoveController(_activeController, false);
                _cache[ActiveTab] = _activeController;
            }
            else
            {
                RemoveController(_activeController, true);
            }
        }
    }
}
