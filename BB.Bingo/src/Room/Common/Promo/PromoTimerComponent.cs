/*
 * Drives the promo timer part of a room scene by switching two state holders and setting the
 * remaining-time text. All node lookups happen once in the constructor. The scene under the given
 * root must therefore already contain the promo state holder, the promo_timer container with a
 * state holder of the same id inside it, and the timer_txt text node.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Common.Promo
{
    internal class PromoTimerComponent : IPromoTimerView
    {
        private const string PromoTimerNodeId = "promo_timer";
        private const string PromoStatesComponentHolderId = "promo";
        private const string ComponentNodeId = "promo_timer";
        private const string ExpiredStateId = "expire";
        private const string IdleStateId = "idle";
        private const string TextNodeId = "timer_txt";
        private const string OnPromoStateId = "on";
        
        private readonly IControlComponentHolder _promoStatesComponentHolder;
        private readonly IControlComponentHolder _promoTimerStatesComponentHolder;
        private readonly AbstractTextRendererNode _textNode;

        public PromoTimerComponent(ContainerNode rootNode)
        {
            _promoStatesComponentHolder = rootNode.FindById<IControlComponentHolder>(PromoStatesComponentHolderId);
            var promoTimerNode = rootNode.FindById<ContainerNode>(PromoTimerNodeId);
            // The state holder is looked up inside the timer container under the same id as the
            // container itself.
            _promoTimerStatesComponentHolder = promoTimerNode.FindById<IControlComponentHolder>(PromoTimerNodeId);
            _textNode = promoTimerNode.FindById<AbstractTextRendererNode>(TextNodeId);
        }
        
        /// <summary>
        /// This method and PromoExpired both put the outer holder in the on state. Only the inner
        /// timer state differs: idle here, expire in PromoExpired.
        /// </summary>
        public void PromoStarted()
        {
            _promoStatesComponentHolder.ToState(OnPromoStateId);
            _promoTimerStatesComponentHolder.ToState(IdleStateId);
        }

        public void SetPromoTimerText(string text)
        {
            _textNode.SetText(text);
        }

        public void PromoExpired()
        {
            _promoStatesComponentHolder.ToState(OnPromoStateId);
            _promoTimerStatesComponentHolder.ToState(ExpiredStateId);
        }
    }
}
