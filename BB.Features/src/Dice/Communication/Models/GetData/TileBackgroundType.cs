/*
 * Names the tile backgrounds that are passed to ITileComponent.SetBackground.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    internal enum TileBackgroundType
    {
        Common,
        ExtraRewards,
        SurpriseBox
    }
}
