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
    }
}
