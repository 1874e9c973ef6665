using BB.App.Tutorial.Common;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public partial class BingoMapMandatoryTutorialStepsFactory
    {
        /// <summary>
        /// A player the first-time experience still owes the big win tutorial is pointed straight at
        /// the start city (the enter-city finger and Blitzy's tooltip) until its game starts; for the
        /// others the step is empty and FocusOnBingoTutorialStep leads to the city.
        /// </summary>
        private ITutorialStep<IMapTutorialStepsContext> GetImmediateOpenCityTutorialStep(int cityId)
        {
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.BigWinTutorialStep))
            {
                return new EmptyStep<IMapTutorialStepsContext>(TutorialStepId.Undefined);
            }

            return new ImmediateOpenCityTutorialStep(TutorialStepId.Undefined,
                    MapTutorialUtils.GetBingoMapTooltipName,
                    new TooltipParams(MapTutorialTooltipsIds.EnterCatalinaClick),
                    new TooltipParams(MapTutorialTooltipsIds.ImBlitzyTooltip),
                    cityId)
                .WithAnalyticsAction(null, _ftueAnalytics.SendLobbyTooltipClick);
        }
    }
}
