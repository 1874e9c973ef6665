/*
 * Opens the Blitzy Fortune feature from a controller: when the feature flag is on, it waits to set
 * a modal game state that blocks the featured system, takes the session-update lock, opens a child
 * container scope loaded with the feature's meta modules and runs the bootstrapper inside it. The
 * held resources are disposed in reverse order when the method returns, so the scope closes before
 * the lock and the modal state are released.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Composition;
using BB.Features.Communication;
using BB.Features.GameStates;
using BB.Features.LoadingMonitoring;
using BB.Utils;
using Ioc;

namespace BB.Features.BlitzyFortune.Commands
{
    internal class OpenBlitzyFortuneCommand : IOpenBlitzyFortuneCommand
    {
        private readonly IBlitzyFortuneSettings _blitzyFortuneSettings;
        private readonly IGameStateManager _gameStateManager;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly IBlitzyFortuneModulesProvider _blitzyFortuneModulesProvider;
        private readonly IContainer _parentScope;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenBlitzyFortuneCommand(IBlitzyFortuneSettings blitzyFortuneSettings, IGameStateManager gameStateManager,
            ISessionUpdateService sessionUpdateService, IBlitzyFortuneModulesProvider blitzyFortuneModulesProvider,
            IContainer parentScope, LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _blitzyFortuneSettings = blitzyFortuneSettings;
            _gameStateManager = gameStateManager;
            _sessionUpdateService = sessionUpdateService;
            _blitzyFortuneModulesProvider = blitzyFortuneModulesProvider;
            _parentScope = parentScope;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task ExecuteAsync(ControllerBase controller, CancellationToken token)
        {
            // A disabled feature returns before any monitoring, state or lock is taken.
            if (!_blitzyFortuneSettings.FeatureEnabled)
            {
                return;
            }
            
            // The loading-monitoring wrapper is disposed on every later return path, including the
            // cancellation exits.
            using var _ = FeaturesLoadingMonitoringHelper.WrapFeatureOpening("blitzy_fortune", 
                _loadingMonitoringEventAggregator);
            
            // Waits until the modal state can be set; on cancellation nothing else is acquired.
            var blockSystemResult = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);
            
            if (blockSystemResult.IsCancelled)
            {
                return;
            }

            // Holding the result keeps the modal state set until the method exits.
            using var _1 = blockSystemResult.Result;
            using var _2 = await _sessionUpdateService.LockAsync();

            // Checked again because cancellation can arrive while waiting for the lock; returning
            // here releases both the lock and the modal state.
            if (token.IsCancellationRequested)
            {
                return;
            }

            using var blitzyFortuneScope = _parentScope.OpenScope("BlitzyFortune.Scope", LoadInnerScopeRegistrations);
            await blitzyFortuneScope.Resolve<IBlitzyFortuneBootstrapper>().RunAsync(controller, token);
        }

        /// <summary>
        /// Runs while the scope is built, loading every meta module the provider returns into it.
        /// </summary>
        private void LoadInnerScopeRegistrations(ContainerBuilder containerBuilder)
        {
            _blitzyFortuneModulesProvider.GetMetaModules().ForEach(m => m.Load(containerBuilder));
        }
    }
}
