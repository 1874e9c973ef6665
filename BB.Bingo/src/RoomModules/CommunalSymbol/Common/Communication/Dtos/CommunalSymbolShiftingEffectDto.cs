/*
 * Payload of the shifting effect message. Each card lists column effects, each with a type, a
 * value and squares moved from old to new ids, plus a bingo-cancelled flag.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Dtos
{
    internal class CommunalSymbolShiftingEffectDto
    {
        public int effectId;

        public CommunalSymbolCardEffectDto[] cardEffects;
    }

    internal class CommunalSymbolCardEffectDto
    {
        public int cardId;

        public CommunalSymbolColumnEffectDto[] columnEffects;

        public bool bingoCancelled;
    }

    internal class CommunalSymbolColumnEffectDto
    {
        public int columnId;

        public int effectType;

        public int effectValue;

        public CommunalSymbolShiftedSquareDto[] shiftedSquares;
    }

    internal class CommunalSymbolShiftedSquareDto
    {
        public int oldId;

        public int newId;
    }
}
