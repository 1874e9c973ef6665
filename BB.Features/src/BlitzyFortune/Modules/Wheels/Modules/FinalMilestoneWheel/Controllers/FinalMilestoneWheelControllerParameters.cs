/*
 * Builds the final milestone wheel controller's parameters, adding the daily credits widget node
 * to the wheel and summary banner placeholders taken by the base parameters.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Controllers
{
    #region External
    
    internal class FinalMilestoneWheelControllerParameters : WheelControllerParameters
    {
        #region Public Fields

        /// <summary>
        /// Not used by the wheel itself; the wheel controller forwards it to the summary banner's
        /// parameters.
        /// </summary>
        public readonly AbstractNode DailyCreditsWidgetPlaceholder;

        #endregion

        #region Constructor

        public FinalMilestoneWheelControllerParameters(ContainerNode wheelPlaceholder, ContainerNode summaryBannerPlaceholder, AbstractNode dailyCreditsWidgetPlaceholder) : base(wheelPlaceholder, summaryBannerPlaceholder)
        {
            DailyCreditsWidgetPlaceholder = dailyCreditsWidgetPlaceholder;
        }

        #endregion
    }
    
    #endregion
}
