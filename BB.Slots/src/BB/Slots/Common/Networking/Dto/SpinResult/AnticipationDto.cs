/*
 * Describes anticipation for a reel: which reel slows, the delay, a sound name and the symbols
 * involved.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class AnticipationDto
    {
        public int slowReel;
        public int delay;
        public string playSound;
        public AnticipationSymbolDto[] symbols;
    }
}
