namespace BB.Features.Rewards.Views
{
    using BB.Assets;

    /// <summary>
    /// A reward item's view whose content may still be loading, so its container is sized once it
    /// has a size.
    /// </summary>
    public interface IRewardItemContentView : IContentView
    {
    }
}
