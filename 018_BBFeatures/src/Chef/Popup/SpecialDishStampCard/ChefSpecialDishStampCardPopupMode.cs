namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    /// <summary>
    /// Default is the zero value; the other modes choose which animation flow the stamp card runs.
    /// </summary>
    internal enum ChefSpecialDishStampCardPopupMode
    {
        Default,
        Cooking,
        MilestoneCompletion
    }
}
