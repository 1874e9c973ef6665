/*
 * Two read-only flags: ReplaceWithIdForVendor and RequestTrackingPermission.
 */
namespace BB.Features.Idfa
{
    public interface IIdfaSettings
    {
        bool ReplaceWithIdForVendor { get; }

        bool RequestTrackingPermission { get; }
    }
}
