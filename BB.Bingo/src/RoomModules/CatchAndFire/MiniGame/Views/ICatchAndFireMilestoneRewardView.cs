namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    /// <summary>
    /// One reward shown at a milestone of the map.
    /// </summary>
    internal interface ICatchAndFireMilestoneRewardView : ICatchAndFireRewardView
    {
    }
}
