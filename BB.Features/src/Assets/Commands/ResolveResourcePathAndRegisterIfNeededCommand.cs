/*
 * Turns an asset model into the resource path used to load it. For a regulator asset, it registers
 * the bundle on the way.
 */
using System;
using BB.Features.Assets.Models;
using XLog;

namespace BB.Features.Assets.Commands
{
    public class ResolveResourcePathAndRegisterIfNeededCommand : IResolveResourcePathAndRegisterIfNeededCommand
    {
        public ResolveResourcePathAndRegisterIfNeededCommand( IRegisterRegulatorBundleCommand registerRegulatorBundleCommand )
        {
            _registerRegulatorBundleCommand = registerRegulatorBundleCommand;
        }
        
        public string Execute( AssetModel assetModel )
        {
            switch ( assetModel.Type )
            {
                case AssetType.Client:
                    return ( (ClientAssetModel)assetModel ).Id;
                    
                // Registration happens before the path is returned, so the bundle is in the
                // repository before anything loads AssetPath.
                case AssetType.Regulator:
                    var regulatorAssetModel = (RegulatorAssetModel)assetModel;
                    _registerRegulatorBundleCommand.Execute( regulatorAssetModel );
                    return regulatorAssetModel.AssetPath;
                    
                // StyleUi assets have no resource path. The call is logged as an error and returns
                // an empty string instead of throwing.
                case AssetType.StyleUi:
                    Log.Error( "Attempt to get path from StyleUi asset model. AssetModel = " + assetModel.Description );
                    return string.Empty;

                default:
                    throw new ArgumentOutOfRangeException( nameof( assetModel.Type ), assetModel.Type, null );
            }
        }
        
        private static readonly Logger Log = LogManager.Default.GetLogger( nameof( ResolveResourcePathAndRegisterIfNeededCommand ) );
        private readonly IRegisterRegulatorBundleCommand _registerRegulatorBundleCommand;
    }
}
