/*
 * Looks up promo timer nodes under a room root whenever asked. TryGetPromoTimerView wraps the
 * promo_timer container in a new PromoTimerComponent on each successful call.
 * TryGetPromoTimerHolder returns the promotimer_ph container. Each returns false when its node is
 * absent.
 */
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Common.Promo
{
    internal class PromoTimerHolderComponent : RoomModules.RoundEvents.Promo.Common.IPromoTimerViewContainer
    {
        
        private readonly ContainerNode _rootNode;
        public PromoTimerHolderComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
        }

        public bool TryGetPromoTimerView(out IPromoTimerView view)
        {
            var component = _rootNode.FindById<ContainerNode>("promo_timer");
            if (component!=null)
            {
                view= new PromoTimerComponent(component);
                return true;    
            }
            view = null;
            return false;
        }

        public bool TryGetPromoTimerHolder(out ContainerNode holder)
        {
            holder = _rootNode.FindById<ContainerNode>("promotimer_ph");
            return holder != null;
        }
    }
}
