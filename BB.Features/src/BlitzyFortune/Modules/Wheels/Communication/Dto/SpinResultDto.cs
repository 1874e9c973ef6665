/*
 * Holds the wedges won by a spin, as WonWedgeDto entries.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class SpinResultDto
    {
        public WonWedgeDto[] wonWedges;
    }
}
