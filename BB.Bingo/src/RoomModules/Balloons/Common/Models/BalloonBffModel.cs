/*
 * Pairs a BFF mode id with the balloon skin shown for that mode before the round.
 */
namespace BB.Bingo.RoomModules.Balloons.Common.Models
{
    public class BalloonBffModel
    {
        public readonly int ModeId;
        public readonly string SkinName;

        public BalloonBffModel(
            int modeId,
            string skinName
        )
        {
            ModeId = modeId;
            SkinName = skinName;
        }
    }
}
