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
        Window = Vertical,
        // The chef garden's seeds menu and pantry tooltip scroll a row of columns one item wide;
        // the golden pantry's shelves scroll down one shelf a fling.
        ScrollOnFrame = Horizontal,
        ByColumn = Horizontal,
        OneShotFling = Vertical
    }
}
