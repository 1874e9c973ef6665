/*
 * Describes one milestone by index, position, size and rewards; only IsCollected can change after
 * construction.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireMilestoneModel
    {
        public bool IsCollected { get; set; }
        public readonly int Index;
        public readonly float Position;
        public readonly int Size;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public CatchAndFireMilestoneModel(int index, float position, int size, IReadOnlyList<RewardModel> rewards)
        {
            Index = index;
            Position = position;
            Size = size;
            Rewards = rewards;
        }
    }
}
