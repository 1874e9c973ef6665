namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    /// <summary>
    /// One extra reward shown at the final milestone of a tier.
    /// </summary>
    internal interface ICatchAndFireFinalMilestoneAdditionalRewardView : ICatchAndFireRewardView
    {
    }
}
