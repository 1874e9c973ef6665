/*
 * Names how a reward action is shown: as a regular reward or as a surprise box.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public enum RewardActionViewType
    {
        Regular,
        SurpriseBox
    }
}
