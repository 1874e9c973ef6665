namespace BB.UI.Controls
{
    /// <summary>
    /// Which taps close the tooltip. Anywhere is 0.
    /// </summary>
    public enum TooltipTouchType
    {
        Anywhere,
        Outside,
        Inside,
        Nowhere,
        None = Nowhere,
        Default = Anywhere,
        /// <summary>
        /// Another name for Outside: a touch outside the tooltip's nodes.
        /// </summary>
        OutOfNodes = Outside,
        /// <summary>
        /// The gradual unlock tab tooltips' name: a touch on the tooltip's background or outside it,
        /// so any touch (Anywhere).
        /// </summary>
        BackgroundAndOut = Anywhere
    }
}
