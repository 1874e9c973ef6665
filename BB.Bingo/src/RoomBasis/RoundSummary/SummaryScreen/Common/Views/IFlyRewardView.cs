/*
 * Fly reward view whose visual state is switched by reward type, by double size, by place or to a
 * win state. Rotation by reward type is offered both immediately and as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IFlyRewardView : IContentView
    {
        void ChangeStateByRewardId(RewardType id);
        void RotateStateByRewardId(RewardType id);

        Task RotateStateByRewardIdAsync(RewardType id);

        void SetDoubleState(bool isSmall);

        void SetPlaceState(int place);

        void SetWinState();

        void Reset();
    }
}
