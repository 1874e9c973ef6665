using BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos;

namespace BB.Bingo.RoomModules.XToGo.Common.Models
{
    /// <summary>
    /// How many balls one card still needs, and whether its counter is shown.
    /// </summary>
    internal class XToGoCardModel
    {
        public XToGoCardModel(XToGoCardDto dto)
        {
            CardId = dto.cardId;
            Enabled = dto.enabled;
            Xtg = dto.xtg;
        }

        public int CardId { get; }
        public bool Enabled { get; }
        public int Xtg { get; }
    }
}
