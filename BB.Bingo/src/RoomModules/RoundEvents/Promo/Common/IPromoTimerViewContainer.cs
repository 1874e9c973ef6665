/*
 * Gives optional access to a promo timer view and to the node that holds it.
 */
using BB.Bingo.Room.Common.Promo;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    public interface IPromoTimerViewContainer
    {
        /// <summary>
        /// False means no timer view is present.
        /// </summary>
        bool TryGetPromoTimerView(out IPromoTimerView view);

        bool TryGetPromoTimerHolder(out ContainerNode holder);
    }
}
