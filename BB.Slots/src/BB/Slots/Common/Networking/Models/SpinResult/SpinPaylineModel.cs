/*
 * One winning payline: its id, step count, coins won and the cell ids to show.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class SpinPaylineModel
    {
        public int PaylineId;
        public int Steps;
        public long CoinsWon;
        public int[] ShowPaylineCellIds;
    }
}
