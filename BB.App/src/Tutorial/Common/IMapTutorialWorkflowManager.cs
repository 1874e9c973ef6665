using System;

namespace BB.App.Tutorial.Common
{
    /// <summary>
    /// Passes postcard and daily bonus events between tutorial parts.
    /// </summary>
    public interface IMapTutorialWorkflowManager
    {
        event Action PostcardOpening;

        event Action DailyBonusClosed;

        /// <summary>
        /// Each Report method raises the event of the same name.
        /// </summary>
        void ReportPostcardOpening();

        void ReportDailyBonusClosed();

        event Action GameStarted;

        event Action GameEnded;

        /// <summary>
        /// Raised by ToggleHudPanelsVisibility and TogglePostcardActivity with the new value.
        /// </summary>
        event Action<bool> ChangeHudPanelsVisibility;

        event Action<bool> ChangePostcardActivity;

        void ReportGameStarted();

        void ReportGameEnded();

        void ToggleHudPanelsVisibility(bool isVisible);

        void TogglePostcardActivity(bool isActive);

        /// <summary>
        /// Set by the tutorial steps that lock the map while they point at something.
        /// </summary>
        bool IsMapScrollingBlocked { get; set; }

        /// <summary>
        /// The tutorial context is lowered while a step lets the player act on the map under it,
        /// and raised again after.
        /// </summary>
        bool IsTutorialContextLowered { get; }

        void LowerTutorialContext();

        void RaiseTutorialContext();

        bool IsFeaturedTabOverridden { get; }

        void OverrideFeaturedTab();

        void CancelFeaturedTabOverride();

        /// <summary>
        /// The tutorial can be skipped once; a skip is reported to the server.
        /// </summary>
        bool CanSkipTutorial { get; }

        bool IsTutorialSkipped { get; }

        void SkipTutorial();
    }
}
