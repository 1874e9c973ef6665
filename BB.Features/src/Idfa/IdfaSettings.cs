/*
 * Reads two IDFA flags from the dynamic config once, at construction: whether to replace the IDFA
 * with the vendor ID and whether to request tracking permission. Both values stay fixed
 * afterwards.
 */
using DynamicConfig;

namespace BB.Features.Idfa
{
    internal sealed class IdfaSettings : IIdfaSettings
    {
        public IdfaSettings(IDynamicConfig dynamicConfig)
        {
            ReplaceWithIdForVendor = dynamicConfig.Get<bool>("idfa:replace_with_id_for_vendor");
            RequestTrackingPermission = dynamicConfig.Get<bool>("idfa:request_tracking_permission");
        }

        public bool ReplaceWithIdForVendor { get; }

        public bool RequestTrackingPermission { get; }
    }
}
