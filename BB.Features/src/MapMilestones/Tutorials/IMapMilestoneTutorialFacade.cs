namespace BB.Features.MapMilestones.Tutorials
{
    /// <summary>
    /// Whether the popup tutorial can be shown.
    /// </summary>
    public interface IMapMilestoneTutorialFacade
    {
        bool IsPopupTutorialAvailable { get; }

        /// <summary>
        /// True until the first star's popup has been shown once.
        /// </summary>
        bool CanShowFirstStarReceivedPopup { get; }

        void CompleteFirstStarReceivedStep();

        /// <summary>
        /// The map tutorial's milestone steps (BB.App MapMilestoneTutorialController), each offered
        /// until its step is completed.
        /// </summary>
        bool IsRuleBookStepAvailable { get; }

        bool IsBonusRoomsStepAvailable { get; }

        /// <summary>
        /// The star tooltip of the bonus rooms step, offered while the first star is not yet received.
        /// </summary>
        bool IsBonusRoomsStarPopupStepAvailable { get; }
    }
}
