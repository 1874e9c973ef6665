/*
 * Reads two verification switches from dynamic config when constructed. The values are fixed
 * afterwards, so config changes after construction are not seen.
 */
using DynamicConfig;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceInitializeSettings : IRemoteResourceInitializeSettings
    {
        public RemoteResourceInitializeSettings(IDynamicConfig dynamicConfig)
        {
            SkipHeaderVerification = dynamicConfig.Get<bool>("remote_assets:skip_zip_header_verification");
            SkipPackageExistVerification = dynamicConfig.Get<bool>("remote_assets:skip_package_exist_verification");
        }
        
        public bool SkipHeaderVerification { get; }
        public bool SkipPackageExistVerification { get; }
    }
}
