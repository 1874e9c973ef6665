namespace BB.Features.Rewards.Views
{
    using BB.Assets;

    /// <summary>
    /// The view of one reward item: its content node, created by the reward view factories and
    /// placed into reward containers.
    /// </summary>
    public interface IRewardItemContentView : IContentView
    {
    }
}
