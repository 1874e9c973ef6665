namespace BB.Features.MapMilestones.Views
{
    using BB.Assets;
    using Monosyne;

    /// <summary>
    /// Welcome popup shown before the rules.
    /// </summary>
    internal interface IMapMilestoneWelcomePopupView : IContentViewWithResult<Unit>
    {
    }
}
