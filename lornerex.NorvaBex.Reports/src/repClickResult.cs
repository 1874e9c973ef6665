namespace lornerex.NorvaBex.Reports
{
    /// <summary>
    /// An unset repClickResult defaults to None, the zero member.
    /// </summary>
    public enum repClickResult
    {
        None,
        Handled,
        Repaint,
        Rebuild,
        Deferred,
        Refresh,
        Close,
        Search,

        // names the older reports use for the values above
        Nothing = None,
        Unknown = None,
        Finished = Handled,
        ReloadClick = Rebuild,
        UpdateReport = Rebuild
    }
}
