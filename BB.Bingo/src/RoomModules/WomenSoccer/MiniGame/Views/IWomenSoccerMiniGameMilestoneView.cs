/*
 * Milestone marker on the mini-game progress bar. It is positioned, given reward content by index,
 * marked completed, and animated into a win state.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerMiniGameMilestoneView : IContentView
    {
        void SetPosition(Vector2D position);
        void SetReward(IContentView view, int rewardIndex);
        void SetCompleted();

        Task SetWinStateAsync();
    }
}
