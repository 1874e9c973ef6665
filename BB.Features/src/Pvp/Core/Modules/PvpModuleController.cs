/*
 * Module controller base that downloads the module's resource bundles before letting subclasses
 * load. OnLoadAsync awaits the download with the controller's stop token. It reports failure if
 * the download was cancelled or the controller died in the meantime; otherwise it hands over to
 * OnLoadInternalAsync. Unload forwards to OnUnloadInternal, and both hooks default to Completed.
 */
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Controllers.Events;

namespace BB.Features.Pvp.Core.Modules
{
    internal abstract class PvpModuleController<TInfoProvider> : PvpModuleControllerBase where TInfoProvider : IPvpModuleInfoProvider
    {
        private readonly IPvpAssetsLoader _assetsLoader;

        protected PvpModuleController(IPvpAssetsLoader assetsLoader, TInfoProvider infoProvider)
        {
            _assetsLoader = assetsLoader;
            InfoProvider = infoProvider;
        }

        protected TInfoProvider InfoProvider { get; }

        protected sealed override async Task<PvpModuleOperationResult> OnLoadAsync()
        {
            var downloadResult = await _assetsLoader.DownloadResourcesAsync(InfoProvider.ResourcesProvider.BundleIds, StopToken);

            // This is checked after the await because the controller can be stopped while the
            // download runs. Only cancellation and controller death fail the load here, and the
            // failure message carries the module id.
            if (downloadResult.IsCancelled || IsControllerDead)
                return PvpModuleOperationResult.CreateFailed($"Failed to load module {InfoProvider.Info.Id}", 113001);

            return await OnLoadInternalAsync();
        }

        protected sealed override PvpModuleOperationResult OnUnload() => OnUnloadInternal();

        protected virtual Task<PvpModuleOperationResult> OnLoadInternalAsync() => Task.FromResult(PvpModuleOperationResult.Completed);
        protected virtual PvpModuleOperationResult OnUnloadInternal() => PvpModuleOperationResult.Completed;
    }
}
