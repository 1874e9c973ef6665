namespace BB.UI.ScrollBehavior
{
    /// <summary>
    /// Scroll axis. Vertical is 0, the default.
    /// </summary>
    public enum ScrollMode
    {
        Vertical,
        Horizontal,
        Default = Vertical,
        // The chest summary table scrolls its window of rows vertically.
        Window = Vertical
    }
}
