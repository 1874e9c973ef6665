namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// The album chest view kind the reward container factory asks for: the quests' chest view.
    /// </summary>
    public interface IAlbumChestQuestViewV2 : IAlbumChestView
    {
    }
}
