/*
 * Lists the spin-stop button states passed to ToggleSpinStopButton.
 */
namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels
{
    public enum SpinStopButtonState
    {
        Spin,
        Stop,
        BettingClosed
    }
}
