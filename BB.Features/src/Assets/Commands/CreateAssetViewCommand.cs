/*
 * Creates the content view for an asset model by dispatching on its AssetType. Client and
 * regulator assets load a UiControl through the resource command, from Id or AssetPath
 * respectively, and StyleUi assets go through the style UI factory. Regulator assets first have
 * their bundle registered, so the bundle is in the repository before their path is loaded.
 * Cancellation ends in an OperationResult without a view and disposes any control that was already
 * created.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.StyleUi;
using BB.Utils;
using Core;

namespace BB.Features.Assets.Commands
{
    internal class CreateAssetViewCommand : ICreateAssetViewCommand
    {
        public CreateAssetViewCommand( IRegisterRegulatorBundleCommand registerRegulatorBundleCommand,
                                       ICreateResourceCommand createResourceCommand,
                                       IStyleUiViewFactory styleUiViewFactory )
        {
            _registerRegulatorBundleCommand = registerRegulatorBundleCommand;
            _createResourceCommand = createResourceCommand;
            _styleUiViewFactory = styleUiViewFactory;
        }
        
        /// <summary>
        /// This method is not async, so an unknown AssetType throws straight to the caller rather
        /// than inside a faulted task. Each cast assumes the model's runtime class matches its
        /// Type; if it does not, an InvalidCastException is thrown.
        /// </summary>
        public Task<OperationResult<IContentView>> ExecuteAsync( AssetModel assetModel, CancellationToken token )
        {
            switch ( assetModel.Type )
            {
                case AssetType.Client:
                    return CreateClientAssetViewAsync( (ClientAssetModel)assetModel, token );
                
                case AssetType.Regulator:
                    return CreateRegulatorAssetViewAsync( (RegulatorAssetModel)assetModel, token );
                
                case AssetType.StyleUi:
                    return CreateStyleUiAssetViewAsync( (StyleUiAssetModel)assetModel, token );

                default:
                    throw new ArgumentOutOfRangeException( nameof( assetModel.Type ), assetModel.Type, null );
            }
        }

        private async Task<OperationResult<IContentView>> CreateStyleUiAssetViewAsync( StyleUiAssetModel assetModel, CancellationToken token )
        {
            var createViewOperation = await _styleUiViewFactory.CreateViewAsync( assetModel.StyleUiModel, token );
            // Only a completed factory operation yields a view. Any other outcome becomes an
            // OperationResult with no view.
            return createViewOperation.IsCompleted
                ? new OperationResult<IContentView>( createViewOperation.Result )
                : new OperationResult<IContentView>();
        }
        
        private async Task<OperationResult<IContentView>> CreateRegulatorAssetViewAsync( RegulatorAssetModel assetModel, CancellationToken token )
        {
            // Registering first puts this asset's bundle into the repository before AssetPath is
            // loaded. Registration does nothing when a bundle with that BundleId already exists.
            _registerRegulatorBundleCommand.Execute( assetModel );

            var createControlOperation = await _createResourceCommand.ExecuteAsync<UiControl>( assetModel.AssetPath, true, DownloadSettings.Default, token );
            // The token is checked as well, because the load may finish after cancellation was
            // requested. DisposeIfCompleted then releases any control that was created, so it is
            // not left undisposed.
            if ( createControlOperation.IsCancelled || token.IsCancellationRequested )
            {
                createControlOperation.DisposeIfCompleted();
                return new OperationResult<IContentView>();
            }
            
            return new OperationResult<IContentView>( createControlOperation.Result );
        }

        private async Task<OperationResult<IContentView>> CreateClientAssetViewAsync( ClientAssetModel assetModel, CancellationToken token )
        {
            // Client assets are loaded directly by Id, with no bundle registration.
            var createControlOperation = await _createResourceCommand.ExecuteAsync<UiControl>( assetModel.Id, true, DownloadSettings.Default, token );
            if ( createControlOperation.IsCancelled || token.IsCancellationRequested )
            {
                createControlOperation.DisposeIfCompleted();
                return new OperationResult<IContentView>();
            }
            
            return new OperationResult<IContentView>( createControlOperation.Result );
        }

        private readonly IRegisterRegulatorBundleCommand _registerRegulatorBundleCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
    }
}
