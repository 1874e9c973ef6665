/*
 * Immutable locked-symbol settings that say whether to use a hit animation and which symbol id
 * applies; Empty uses false and symbol id -1.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class LockedSymbolsSettingsModel
    {
        public static readonly LockedSymbolsSettingsModel Empty = new LockedSymbolsSettingsModel(false, -1);

        public readonly bool UseHitAnimation;
        public readonly int SymbolId;

        public LockedSymbolsSettingsModel(bool useHitAnimation, int symbolId)
        {
            UseHitAnimation = useHitAnimation;
            SymbolId = symbolId;
        }
    }
}
