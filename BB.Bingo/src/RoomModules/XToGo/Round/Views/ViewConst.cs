namespace BB.Bingo.RoomModules.XToGo.Round.Views
{
    /// <summary>
    /// The ball counts the XToGo view has states for ("{n}_left_..."); the view keeps room for
    /// seven of them.
    /// </summary>
    internal static class ViewConst
    {
        public const int MinValidBalls = 1;
        public const int MaxValidBalls = 7;
    }
}
