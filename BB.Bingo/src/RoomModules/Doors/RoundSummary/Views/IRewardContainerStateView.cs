/*
 * Summary state view that holds a reward container view and shows it through an awaitable call.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    public interface IRewardContainerStateView : IContentView
    {
        Task ShowRewardContainerAsync();
        void SetRewardContainerView(IContentView view);
    }
}
