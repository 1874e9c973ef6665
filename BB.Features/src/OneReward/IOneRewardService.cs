/*
 * Declares a rewards service. It exposes the current tier, status list and maintenance flag, and
 * raises events when these change or when points are added. TryExecute takes a method and property
 * pair plus a string parameter; it returns its outcome as a bool and the value through an out
 * object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.OneReward
{
    public enum OneRewardMethod
    {
        Undefined = 0,
        ExchangeRates = 1,
    }

    public enum OneRewardProperty
    {
        Undefined = 0,
        StatusPoints = 1,
        RewardCredits = 2,
    }

    /// <summary>
    /// Tiers run from None at 0 to BlackDiamond at 7, so numeric order matches the listed order.
    /// </summary>
    public enum OneRewardTier
    {
        None = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Platinum = 4,
        Diamond = 5,
        RoyalDiamond = 6,
        BlackDiamond = 7,
    }

    public interface IOneRewardService
    {
        event Action<OneRewardTier> TierChanged;
        event Action<bool> MaintenanceChanged;
        event System.Action StatusPointsAdded;

        OneRewardTier Tier { get; }
        StatusModel[] Statuses { get; }
        bool Maintenance { get; }

        Task InitializeAsync(CancellationToken token);
        Task UpdateAsync(CancellationToken token);
        bool TryExecute(OneRewardMethod method, OneRewardProperty property, string parameter, out object result);
        /// <summary>
        /// Both deepLink and the popupShowing callback are optional and default to null.
        /// </summary>
        Task ShowPopupAsync(CancellationToken token, string deepLink = null, Action popupShowing = null);
    }
}
