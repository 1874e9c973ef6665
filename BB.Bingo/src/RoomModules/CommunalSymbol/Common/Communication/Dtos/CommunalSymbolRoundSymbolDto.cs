/*
 * Payload of the experience start message, holding one shifting id.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Dtos
{
    internal class CommunalSymbolRoundSymbolDto
    {
        public int shiftingId;
    }
}
