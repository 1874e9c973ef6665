/*
 * Extends the pick game round view for the memory game with a sound per flow state, a single
 * reward setter, and an awaitable outro given a read-only list of rewards and a share flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
    internal interface IMemoryScatterRoundView : IPickGameRoundView
    {
        void PlaySound(MemoryFlowState state);

        void SetReward(PickRewardModel model);

        Task ShowOutroWithRewardsAsync(IReadOnlyList<PickRewardModel> rewards, bool canShare);
    }
}
