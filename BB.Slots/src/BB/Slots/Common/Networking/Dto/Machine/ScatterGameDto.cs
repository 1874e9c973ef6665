/*
 * Carries only the scatter game type, as a ScatterGameType value.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ScatterGameDto
    {
        public ScatterGameType type;
    }
}
