/*
 * Exposes one switch, IsEnabled, for bonuses.
 */
namespace BB.Features.Bonuses
{
    public interface IBonusServiceSettings
    {
        bool IsEnabled { get; }
    }
}
