/*
 * Enumerates reward container kinds, where Unknown is the default zero value.
 */
namespace BB.Features.Rewards.Views.RewardContainer
{
    public enum RewardContainerType
    {
        Unknown,
        MysteryChest,
        MissingSticker,
        ChefChest,
        CustomAsset,
        StagedChest
    }
}
