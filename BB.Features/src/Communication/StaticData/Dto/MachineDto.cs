/*
 * Serializable slot machine static data; paylines is object-typed, so its JSON shape is kept
 * untyped.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class MachineDto
    {
        public string id;
        public int minBet;
        public int[] bets;
        public object paylines;
        public int minBetTotal;
    }
}
