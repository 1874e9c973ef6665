namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WomenSoccerReboundTargetModel
    {
        // ReSharper disable NotAccessedField.Global
        public float AimProgress;

        /// <summary>
        /// Target index the ball rebounds to at the matching aim progress.
        /// </summary>
        public int TargetIndex;
        // ReSharper restore NotAccessedField.Global
    }
}
