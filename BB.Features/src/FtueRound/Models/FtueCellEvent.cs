/*
 * Named event that also carries the cell it concerns.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueCellEvent : FtueEvent
    {
        public readonly FtueCell Cell;

        public FtueCellEvent(string name, FtueCell cell) : base(name)
        {
            Cell = cell;
        }
    }
}
