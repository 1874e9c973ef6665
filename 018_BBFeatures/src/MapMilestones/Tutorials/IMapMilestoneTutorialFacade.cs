namespace BB.Features.MapMilestones.Tutorials
{
    /// <summary>
    /// Whether the popup tutorial can be shown.
    /// </summary>
    public interface IMapMilestoneTutorialFacade
    {
        bool IsPopupTutorialAvailable { get; }
    }
}
