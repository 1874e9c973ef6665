/*
 * Three flags controlling the VIP interface and its multiplier indications.
 */
namespace BB.Features.VipUi
{
    public interface IVipUiSettings
    {
        bool IsVipUiEnabled { get; }
        bool IsVipCreditsMultiplierIndicationEnabled { get; }
        bool IsVipStatusPointsMultiplierIndicationEnabled { get; }
    }
}
