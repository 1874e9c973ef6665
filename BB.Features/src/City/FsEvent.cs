namespace BB.Features.City
{
    /// <summary>
    /// The featured-system event ids that <see cref="CityFacade"/> compares the carousel state's FsEventId with.
    /// Only the member its callers use; no file gives the server's number.
    /// </summary>
    public enum FsEvent
    {
        AppUpdateNeed
    }
}
