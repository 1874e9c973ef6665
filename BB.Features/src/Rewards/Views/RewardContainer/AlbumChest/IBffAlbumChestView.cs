namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// The album chest view kind the reward container factory asks for: the BFF album's chest view.
    /// </summary>
    public interface IBffAlbumChestView : IAlbumChestView
    {
    }
}
