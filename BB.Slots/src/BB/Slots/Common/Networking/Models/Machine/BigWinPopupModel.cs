/*
 * Pairs the coins won with a BigWinType for a big-win popup action.
 */
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BigWinPopupModel
    {
        public long CoinsWon;
        public BigWinType Type;
    }
}
