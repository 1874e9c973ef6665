/*
 * Enums used by featured-system component models; most give every member an explicit value.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public enum CurrencyType
    {
        Unknown,
        /// <summary>
        /// Coins is 2, so Credits becomes 3 and Powerups 4, while Unknown stays 0 and no member has
        /// the value 1.
        /// </summary>
        Coins = 2,
        Credits,
        Powerups,
    }

    public enum ComponentAssetType
    {
        Unknown = 0,
        Lib = 1,
        Web = 2,
        Featured = 3,
        Promos = 4,
        NoAsset = 5
    }

    public enum TimeCounterType
    {
        Default = 0,
        Split = 1
    }

    public enum CrossOutStrategyType
    {
        None = 0,
        Horizontal = 1
    }

    public enum OverlayConfigAlign
    {
        Center = 0,
        TopLeft = 1
    }

    public enum AnimatorType
    {
        None = 0,
        EconomyChangeDynamicText = 1
    }
}
