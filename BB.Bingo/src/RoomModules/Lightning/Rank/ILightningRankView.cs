using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomModules.Lightning.Rank
{
    /// <summary>
    /// The lightning room mode's mobile leaderboard.
    /// </summary>
    internal interface ILightningRankView : IRankView
    {
    }
}
