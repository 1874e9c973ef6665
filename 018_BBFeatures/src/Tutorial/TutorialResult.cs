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
        Error

        #endregion
    }
}
