/*
 * Reuses CityProgressDto unchanged, as a separate type in the spin result namespace.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ProgressionDto : CityProgressDto
    {
    }
}
