namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WomenSoccerGoalkeeperStateModel
    {
        // ReSharper disable NotAccessedField.Global
        public float AimProgress;

        /// <summary>
        /// Goalkeeper state index chosen for the matching aim progress.
        /// </summary>
        public int StateIndex;
        // ReSharper restore NotAccessedField.Global
    }
}
