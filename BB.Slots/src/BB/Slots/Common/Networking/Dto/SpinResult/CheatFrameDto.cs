/*
 * Adds nothing to SpinFrameDto, so a cheat frame carries exactly the spin frame fields under its
 * own type.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class CheatFrameDto : SpinFrameDto
    {
    }
}
