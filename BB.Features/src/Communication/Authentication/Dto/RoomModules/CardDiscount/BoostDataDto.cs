/*
 * Boost data held by CardDiscountDto; the percent is kept as a string and the context is untyped.
 */
using Core.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount
{
    public class BoostDataDto
    {
        public string percent;
        public bool upto;
        public long endTimer;
        public object cardDiscountContext;
    }
}
