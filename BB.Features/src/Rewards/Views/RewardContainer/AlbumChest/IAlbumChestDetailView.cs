namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// The album chest view kind the reward container factory asks for: the detailed chest view.
    /// </summary>
    public interface IAlbumChestDetailView : IAlbumChestView
    {
    }
}
