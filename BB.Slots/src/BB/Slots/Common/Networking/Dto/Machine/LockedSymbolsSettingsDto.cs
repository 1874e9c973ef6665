/*
 * Names the locked symbol id and whether its hit animation is used.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class LockedSymbolsSettingsDto
    {
        public bool useHitAnimation;
        public int symbolId;
    }
}
