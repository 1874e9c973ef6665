/*
 * Pairs a wheel's configuration with its state.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelDto
    {
        public WheelConfigurationDto wheelConfiguration;
        public WheelStateDto wheelState;
    }
}
