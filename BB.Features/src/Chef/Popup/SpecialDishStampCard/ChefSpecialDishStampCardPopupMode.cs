namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    /// <summary>
    /// Default is the zero value; the other modes choose which animation flow the stamp card runs.
    /// </summary>
    internal enum ChefSpecialDishStampCardPopupMode
    {
        Default,
        Cooking,
        MilestoneCompletion,
        // The milestones' name for the plain mode, where the bar shows the progress as it is and no
        // step is animated.
        ProgressBarIncrement = Default
    }
}
