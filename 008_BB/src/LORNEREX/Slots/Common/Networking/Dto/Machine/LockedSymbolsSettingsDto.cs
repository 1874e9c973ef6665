namespace LORNEREX.Slots.Common.Networking.Dto.Machine
{
    public class LockedSymbolsSettingsDto
    {
        public bool useHitAnimation;
        public int symbolId;
    }
}
