/*
 * Holds one prize array per wheel and an IsInitial flag. The jagged array stays private, so
 * callers read one wheel's row at a time through GetPrizes.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsConfigureEvent : IEvent
    {
        public readonly bool IsInitial;

        private readonly SectorPrize[][] _prizes;

        public BigWinWheelsConfigureEvent(SectorPrize[][] prizes, bool isInitial) {
            _prizes = prizes;
            IsInitial = isInitial;
        }

        public SectorPrize[] GetPrizes(int wheelIndex) {
            return _prizes[wheelIndex];
        }
    }
}
