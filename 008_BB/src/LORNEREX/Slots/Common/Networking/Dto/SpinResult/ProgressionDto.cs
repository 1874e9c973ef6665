using LORNEREX.Features.Communication.Authentication.Dto;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    /// <summary>
    /// Same shape as CityProgressDto, under a spin-result name.
    /// </summary>
    public class ProgressionDto : CityProgressDto
    {
    }
}
