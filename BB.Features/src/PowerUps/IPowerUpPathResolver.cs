/*
 * Builds asset paths for the seasonal power-up icons of one skin. Both paths share a package
 * folder that is fixed in the constructor.
 */
namespace BB.Features.PowerUps
{
    public interface IPowerUpPathResolver
    {
        string GetPowerupIconPath();
        string GetPowerupComponentIconPath();
    }

    public class PowerUpBasicPathResolver : IPowerUpPathResolver
    {
        private readonly string _packageName;

        public PowerUpBasicPathResolver(string skinName)
        {
            // For skinName "winter", the icon path becomes
            // dynamic/features/bingo_modules/feature_mods/winter_external/seasonal_powerup_icon/seasonal_powerup_icon.object.
            _packageName = $"dynamic/features/bingo_modules/feature_mods/{skinName}_external/seasonal_powerup_icon";
        }

        public string GetPowerupIconPath()
        {
            return $"{_packageName}/seasonal_powerup_icon.object";
        }

        public string GetPowerupComponentIconPath()
        {
            return $"{_packageName}/seasonal_powerup_bulk_gift_icon.object";
        }
    }
}
