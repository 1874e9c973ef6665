/*
 * Synchronous counterpart of CreateAssetViewCommand that builds the view at once, with no await
 * and no cancellation token. Client and regulator assets become RemoteResourceContentView
 * instances made by the UI factory from Id or AssetPath respectively. StyleUi assets use the style
 * UI factory's preloaded view.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Models;
using BB.Features.Resources.Remote;
using BB.Features.StyleUi;
using Core;

namespace BB.Features.Assets.Commands
{
    public class CreatePreloadedAssetViewCommand : ICreatePreloadedAssetViewCommand
    {
        public CreatePreloadedAssetViewCommand( IUiFactory uiFactory, IStyleUiViewFactory styleUiViewFactory )
        {
            _uiFactory = uiFactory;
            _styleUiViewFactory = styleUiViewFactory;
        }
        
        /// <summary>
        /// Follows the same dispatch and cast rules as the async command. An unknown Type throws
        /// ArgumentOutOfRangeException, and a model whose class does not match its Type throws
        /// InvalidCastException.
        /// </summary>
        public OperationResult<IContentView> Execute( AssetModel assetModel )
        {
            switch ( assetModel.Type )
            {
                case AssetType.Client:
                    return CreateClientAssetView( (ClientAssetModel)assetModel );
                
                case AssetType.Regulator:
                    return CreateRegulatorAssetView( (RegulatorAssetModel)assetModel );
                
                case AssetType.StyleUi:
                    return CreateStyleUiAssetView( (StyleUiAssetModel)assetModel );

                default:
                    throw new ArgumentOutOfRangeException( nameof( assetModel.Type ), assetModel.Type, null );
            }
        }

        private OperationResult<IContentView> CreateClientAssetView( ClientAssetModel assetModel )
        {
            return new OperationResult<IContentView>( _uiFactory.Create<RemoteResourceContentView>( assetModel.Id, true ) );
        }
        
        /// <summary>
        /// Unlike CreateAssetViewCommand, this path registers no regulator bundle.
        /// </summary>
        private  OperationResult<IContentView> CreateRegulatorAssetView( RegulatorAssetModel assetModel )
        {
            return new OperationResult<IContentView>( _uiFactory.Create<RemoteResourceContentView>( assetModel.AssetPath, true ) );
        }
        
        private OperationResult<IContentView> CreateStyleUiAssetView( StyleUiAssetModel assetModel )
        {
            var operation = _styleUiViewFactory.CreatePreloadedView( assetModel.StyleUiModel );
            // A non-completed operation yields an OperationResult without a view.
            return operation.IsCompleted
                ? new OperationResult<IContentView>( operation.Result )
                : new OperationResult<IContentView>();
        }
        
        private readonly IUiFactory _uiFactory;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
    }
}
