/*
 * Client-side arena with a fixed id, price, unlock threshold and paytable. The open flag starts
 * from the server value, and after construction only Unlock changes it, always to true.
 */
using BB.Features.Pvp.Core.Models;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpArenaModel
    {
        public readonly int Id;
        public readonly int Price;
        public readonly int ProgressToUnlock;
        public readonly PvpArenaPaytableModel Paytable;

        public PvpArenaModel(int id, bool isOpened, int price, int progressToUnlock, PvpArenaPaytableModel paytable)
        {
            Id = id;
            IsOpened = isOpened;
            Price = price;
            ProgressToUnlock = progressToUnlock;
            Paytable = paytable;
        }

        public bool IsOpened { get; private set; }

        public void Unlock()
        {
            IsOpened = true;
        }
    }
}
