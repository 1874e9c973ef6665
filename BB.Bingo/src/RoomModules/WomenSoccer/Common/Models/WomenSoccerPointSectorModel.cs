/*
 * Links a point number to a sector number and a progress position; all three are set once in the
 * constructor and never change.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerPointSectorModel
    {
        // ReSharper disable UnassignedField.Global
        public readonly int PointNumber;

        public readonly int SectorNumber;

        public readonly float ProgressPosition;

        public WomenSoccerPointSectorModel(int pointNumber, int sectorNumber, float progressPosition)
        {
            PointNumber = pointNumber;
            SectorNumber = sectorNumber;
            ProgressPosition = progressPosition;
        }
        // ReSharper restore UnassignedField.Global
    }
}
