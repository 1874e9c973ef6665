namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
    /// <summary>
    /// The jackpot reward of the lightning mini-game (no amount text).
    /// </summary>
    internal interface ILightningJackpotRewardView : ILightningRewardView
    {
    }
}
