/*
 * Supplies the asset paths for the power-up icon and the power-up component icon.
 */
namespace BB.Features.PowerUps
{
    public interface IPowerUpPathResolver
    {
        string GetPowerupIconPath();
        string GetPowerupComponentIconPath();
    }
}
