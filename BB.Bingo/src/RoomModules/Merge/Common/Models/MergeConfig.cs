/*
 * Tuning values for merge item flights, with Default as the fallback set.
 */
namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergeConfig
    {
        public int FinalPositionIndex;
        public int OneCellFlightDurationMs;
        public float FlightAccelerationFactor;
        public float MinAccelerationDistance;
        public int[] MergeItemsFlyDurations;

        /// <summary>
        /// MergeItemsFlyDurations rise by 75 ms per entry, from 200 to 575 across six entries.
        /// Default is one shared instance with public fields, so changing it changes it for every
        /// user.
        /// </summary>
        public static readonly MergeConfig Default = new MergeConfig
        {
            FinalPositionIndex = 12,
            OneCellFlightDurationMs = 200,
            FlightAccelerationFactor = 3.5f,
            MinAccelerationDistance = 1.5f,
            MergeItemsFlyDurations = new[]
            {
                200,
                275,
                350,
                425,
                500,
                575
            }
        };
    }
}
