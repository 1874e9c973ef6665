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
        Close
    }
}
