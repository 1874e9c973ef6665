namespace BB.Features.Tutorial
{
    /// <summary>
    /// Overall outcome of a tutorial run.
    /// </summary>
    public enum TutorialResult
    {
        #region Public Constants

        NotAvailable,
        Completed,
        Error,
        // The name of Completed that BB.App's Facelift lobby flow reads (the first-time map tutorial was shown).
        Started = Completed,
        // BB.Bingo's first-time buy cards tutorial: the controller was stopped before the tutorial started.
        Aborted = 1521

        #endregion
    }
}
