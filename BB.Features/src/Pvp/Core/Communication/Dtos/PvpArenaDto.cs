/*
 * Wire data for one arena: id, open flag, price, progress needed to unlock and paytable.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpArenaDto
    {
        public int id;
        
        public bool isOpened;
        
        public int price;
        
        public int progressToUnlock;
        
        public PvpPaytableDto paytable;
    }
}
