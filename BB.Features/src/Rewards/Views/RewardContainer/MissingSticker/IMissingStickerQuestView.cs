namespace BB.Features.Rewards.Views.RewardContainer.MissingSticker
{
    /// <summary>
    /// The quests' missing-sticker view.
    /// </summary>
    public interface IMissingStickerQuestView : IMissingStickerView
    {
    }
}
