/*
 * Goalkeeper behavior: an idle state, and an awaitable reaction to a kick given the aim, whether
 * the user will score, and the boost state.
 */
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerGoalkeeperUnit
    {
        void SetIdleState();

        Task ReactOnBallKickAsync(float aimProgress, bool userWillScore, bool isBoostActive);
    }
}
