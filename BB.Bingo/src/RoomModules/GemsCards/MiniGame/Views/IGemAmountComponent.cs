namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    /// <summary>
    /// The mini-game's gem amount label; the component sets its text once, when it is built.
    /// </summary>
    public interface IGemAmountComponent
    {
    }
}
