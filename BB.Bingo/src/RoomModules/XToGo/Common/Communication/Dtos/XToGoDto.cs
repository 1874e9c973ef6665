namespace BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos
{
    /// <summary>
    /// The room server's XTG_DATA message: the counters of the player's cards.
    /// </summary>
    internal class XToGoDto
    {
        public XToGoCardDto[] xtgData;
    }
}
