using Monosyne.MVC;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    /// <summary>
    /// The call form CreateTable(binding, model) that the round players controller uses: the table
    /// starts at its first row.
    /// </summary>
    internal static class PlayersTableComponentExtensions
    {
        public static void CreateTable(this IPlayersTableComponent table, DataViewBinding dataViewBinding, IDataModel model)
            => table.CreateTable(dataViewBinding, model, 0);
    }
}
