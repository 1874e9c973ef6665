/*
 * Event carrying one bingo card id, set once in the constructor.
 */
using BB.Controllers;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    internal class LightningPowerUpCardProgressBarEvent : IEvent
    {
        public readonly int BingoCardId;

        public LightningPowerUpCardProgressBarEvent(int bingoCardId)
        {
            BingoCardId = bingoCardId;
        }
    }
}
