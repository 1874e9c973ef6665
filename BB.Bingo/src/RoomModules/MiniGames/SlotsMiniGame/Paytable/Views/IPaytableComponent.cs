/*
 * Declares payrow lookup by number with an Htg flag.
 */
namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views
{
    internal interface IPaytableComponent
    {
        IPayTableRowComponent GetPayRow(int number, bool forHtg);
    }
}
