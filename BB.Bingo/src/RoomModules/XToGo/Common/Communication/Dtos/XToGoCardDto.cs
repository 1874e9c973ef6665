namespace BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos
{
    /// <summary>
    /// One card's counter in the XTG_DATA message.
    /// </summary>
    internal class XToGoCardDto
    {
        public int cardId;
        public bool enabled;
        public int xtg;
    }
}
