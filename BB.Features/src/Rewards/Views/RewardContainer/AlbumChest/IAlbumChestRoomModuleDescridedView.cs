namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// The album chest view kind the reward container factory asks for: the room module's described chest view.
    /// </summary>
    public interface IAlbumChestRoomModuleDescridedView : IAlbumChestView
    {
    }
}
