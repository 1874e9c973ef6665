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
    }
}
