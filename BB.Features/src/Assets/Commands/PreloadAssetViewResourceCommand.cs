/*
 * Fetches an asset's resources ahead of time without building a view, dispatching on AssetType.
 * Client and regulator assets are downloaded by BundleId through the remote resource command, with
 * regulator assets registering their bundle first. StyleUi assets go to the style UI preloader.
 * Each outcome is a bool wrapped in an OperationResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Assets.Models;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.StyleUi;
using Core;

namespace BB.Features.Assets.Commands
{
    public class PreloadAssetViewResourceCommand : IPreloadAssetViewResourceCommand
    {
        public PreloadAssetViewResourceCommand( IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
                                                IRegisterRegulatorBundleCommand registerRegulatorBundleCommand,
                                                IStyleUiPreloader styleUiPreloader )
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _registerRegulatorBundleCommand = registerRegulatorBundleCommand;
            _styleUiPreloader = styleUiPreloader;
        }
        
        /// <summary>
        /// This method is not async, so an unknown Type throws synchronously to the caller. Each
        /// cast assumes the model's class matches its Type.
        /// </summary>
        public Task<OperationResult<bool>> ExecuteAsync( AssetModel assetModel, CancellationToken token )
        {
            switch ( assetModel.Type )
            {
                case AssetType.Client:
                    return PreloadClientAssetViewAsync( (ClientAssetModel)assetModel, token );
                
                case AssetType.Regulator:
                    return PreloadRegulatorAssetViewAsync( (RegulatorAssetModel)assetModel, token );
                
                case AssetType.StyleUi:
                    return PreloadStyleUiAssetViewAsync( (StyleUiAssetModel)assetModel, token );

                default:
                    throw new ArgumentOutOfRangeException( nameof( assetModel.Type ), assetModel.Type, null );
            }
        }

        private async Task<OperationResult<bool>> PreloadStyleUiAssetViewAsync( StyleUiAssetModel assetModel, CancellationToken token )
        {
            // The preloader's bool is wrapped as is, so a failed preload still returns an
            // OperationResult that holds false rather than one with no value.
            var preloadResult = await _styleUiPreloader.PreloadAsync( assetModel.StyleUiModel, false, token );
            return new OperationResult<bool>( preloadResult );
        }
        
        private async Task<OperationResult<bool>> PreloadRegulatorAssetViewAsync( RegulatorAssetModel assetModel, CancellationToken token )
        {
            // Registering first adds a bundle for this BundleId to the repository when none
            // exists, so the download below has a bundle to fetch. Client assets skip this step.
            _registerRegulatorBundleCommand.Execute( assetModel );
            var preloadResult = await _downloadRemoteResourceCommand.DownloadAsync( assetModel.BundleId, DownloadSettings.Default, token );
            return new OperationResult<bool>( preloadResult );
        }
        
        private async Task<OperationResult<bool>> PreloadClientAssetViewAsync( ClientAssetModel assetModel, CancellationToken token )
        {
            // The client download uses BundleId, not Id, even though client asset views are
            // created from Id.
            var preloadResult = await _downloadRemoteResourceCommand.DownloadAsync( assetModel.BundleId, DownloadSettings.Default, token );
            return new OperationResult<bool>( preloadResult );
        }

        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IRegisterRegulatorBundleCommand _registerRegulatorBundleCommand;
        private readonly IStyleUiPreloader _styleUiPreloader;
    }
}
