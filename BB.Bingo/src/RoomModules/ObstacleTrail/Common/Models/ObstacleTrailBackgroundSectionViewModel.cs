/*
 * Holds one flag for a trail background section, saying whether it is the start section.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailBackgroundSectionViewModel
    {
        public readonly bool IsStart;

        public ObstacleTrailBackgroundSectionViewModel(bool isStart)
        {
            IsStart = isStart;
        }
    }
}
