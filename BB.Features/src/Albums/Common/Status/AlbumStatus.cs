namespace BB.Features.Albums.Common.Status
{
    /// <summary>
    /// Unknown is -1 so it sits apart from the server-backed values 0 to 2.
    /// </summary>
    public enum AlbumStatus
    {
        Unknown = -1,
        Closed = 0,
        Open = 1,
        ViewOnly = 2,
        // A closed album is the inactive one the data facade stops updating.
        Inactive = Closed
    }
}
