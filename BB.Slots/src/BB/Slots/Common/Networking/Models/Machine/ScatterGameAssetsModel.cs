/*
 * Gives the scatter game type used by the machine's assets.
 */
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ScatterGameAssetsModel
    {
        public ScatterGameType Type;
    }
}
