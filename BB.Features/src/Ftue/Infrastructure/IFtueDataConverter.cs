/*
 * Maps raw feature and step strings and an authentication steps DTO into the tutorial's own enums
 * and models.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Ftue.Models;

namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueDataConverter {
        FtueSwitchableFeature ToFeatures(string[] features);
        FtueTutorialStep ToTutorialStep(string step);
        FtueStepsContext ToFtueStepsContext(FtueStepsContextDto dto);
    }
}
