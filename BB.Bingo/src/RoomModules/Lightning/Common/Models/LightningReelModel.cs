/*
 * Ties a reel's position to its Reel and its scene ControlNode. Those three are fixed, while IsWon
 * is a settable flag that starts false.
 */
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningReelModel
    {
        public readonly int Position;
        public readonly Reel Reel;
        public readonly ControlNode ReelNode;

        public bool IsWon { get; set; }
        
        public LightningReelModel(
            int position,
            Reel reel,
            ControlNode reelNode)
        {
            Position = position;
            Reel = reel;
            ReelNode = reelNode;
        }
    }
}
