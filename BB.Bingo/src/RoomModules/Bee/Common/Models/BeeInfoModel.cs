namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// What the room shows of the bee feature outside the mini game: its skin and whether the
    /// pre-round widget opens with its rewards tooltip.
    /// </summary>
    internal class BeeInfoModel
    {
        public readonly string SkinName;
        public readonly bool IsRewardsTooltipActive;

        public BeeInfoModel(string skinName, bool isRewardsTooltipActive)
        {
            SkinName = skinName;
            IsRewardsTooltipActive = isRewardsTooltipActive;
        }
    }
}
