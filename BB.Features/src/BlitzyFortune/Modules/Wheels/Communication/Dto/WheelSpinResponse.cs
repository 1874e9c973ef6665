/*
 * Response holding a single spin result.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelSpinResponse
    {
        public SpinResultDto spinResult;
    }
}
