namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// Client error codes reported through ReportableError by casting to int; each takes its value
    /// from the catalogue in <see cref="Errors"/>.
    /// </summary>
    public enum SystemErrors
    {
        /// <summary>A remote resource (a downloaded layout) could not be loaded or lacks what it should hold.</summary>
        RemoteResourceUnavailable = Errors.RemoteResourceContentError
    }
}
