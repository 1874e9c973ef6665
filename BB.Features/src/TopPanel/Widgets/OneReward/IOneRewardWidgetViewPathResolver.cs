namespace BB.Features.TopPanel.Widgets.OneReward
{
    /// <summary>
    /// The path of the top panel's one reward widget view.
    /// </summary>
    public interface IOneRewardWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
