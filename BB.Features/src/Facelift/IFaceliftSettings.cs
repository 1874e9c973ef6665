/*
 * Feature settings with Facelift types for lobby and map and a coins widget flag; a World value
 * cannot be told apart from Modern.
 */
namespace BB.Features.Facelift
{
    using BB.Features.Facelift.Model;
    using BB.Features.FeatureSettings;

    public interface IFaceliftSettings : IFeatureSettings
    {
        FaceliftType Lobby { get; }

        FaceliftType Map { get; }

        bool IsTurnOffCoinsWidgetFeatureActive { get; }
    }
}
