/*
 * Describes one wheel by its type, its wedges and a hash string.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelConfigurationDto
    {
        public WheelType type;

        public WedgeDto[] wedges;

        public string hash;
    }
}
