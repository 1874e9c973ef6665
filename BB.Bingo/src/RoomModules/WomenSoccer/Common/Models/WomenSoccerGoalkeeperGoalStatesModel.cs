namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class WomenSoccerGoalkeeperGoalStatesModel
    {
        // ReSharper disable once NotAccessedField.Global
        public float AimProgress;

        // ReSharper disable once NotAccessedField.Global
        public int[] StateIndexes;
    }
}
