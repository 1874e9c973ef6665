/*
 * A concrete promo whose Type is fixed when it is built. All other promo data comes from the room
 * event model through PromoBase.
 */
using BB.Bingo.Room.Common.Promo;
using BB.Features.CityEvents.Models;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    public class BasicPromo : PromoBase
    {
        public BasicPromo(PromoType type, RoomEventModel model) : base(model)
        {
            Type = type;
        }

        public override PromoType Type { get; }
    }
}
