/*
 * Supplies tutorial asset paths: tips, the powerup widget sun and finger, the store powerup
 * tutorial's parts, the expired boost tooltip, and a map tutorial bundle id.
 */
namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueResourcesPathResolver {
        string MapTutorialBundleId { get; }
        string GetTipsPath();
        string GetPowerupWidgetSunPath();
        string GetPowerupWidgetFingerPath();
        string GetStorePowerupTutorialPath();
        string GetStorePowerupTutorialCoinPath();
        string GetStorePowerupTutorialStarsPath();
        string GetStorePowerupTutorialConfigPath();
        string GetBoostWidgetExpiredTooltipPath();
    }
}
