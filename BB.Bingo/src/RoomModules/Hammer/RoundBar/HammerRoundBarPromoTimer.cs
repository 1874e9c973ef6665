/*
 * Switches a promo timer's scene states and sets its text. The outer "promo" holder is set to its
 * "on" state both at start and at expiry. The inner timer holder moves between an idle state and
 * an expired state. Timer text is set separately, as given, through SetPromoTimerText.
 */
using BB.Bingo.Room.Common.Promo;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public class HammerRoundBarPromoTimer : IPromoTimerView
    {
        private const string PromoTimerNodeId = "promo_timer";
        private const string PromoStatesComponentHolderId = "promo";
        /// <summary>
        /// The inner state holder is looked up inside the container found by PromoTimerNodeId, so
        /// both lookups use "promo_timer".
        /// </summary>
        private const string ComponentNodeId = "promo_timer";
        private const string ExpiredStateId = "expire";
        private const string IdleStateId = "idle";
        private const string TextNodeId = "timer_txt";
        private const string OnPromoStateId = "on";

        private readonly IControlComponentHolder _promoStatesComponentHolder;
        private readonly IControlComponentHolder _promoTimerStatesComponentHolder;
        private readonly AbstractTextRendererNode _textNode;

        public HammerRoundBarPromoTimer(ContainerNode rootNode)
        {
            _promoStatesComponentHolder = rootNode.FindById<IControlComponentHolder>(PromoStatesComponentHolderId);
            var rootPromoTimerContainer = rootNode.FindById<ContainerNode>(PromoTimerNodeId);
            _promoTimerStatesComponentHolder =
                rootPromoTimerContainer.FindById<IControlComponentHolder>(ComponentNodeId);
            _textNode = rootPromoTimerContainer.FindById<AbstractTextRendererNode>(TextNodeId);
        }

        public void PromoStarted()
        {
            _promoStatesComponentHolder.ToState(OnPromoStateId);
            // Start and expiry both set the outer holder to "on" and differ only in the inner
            // timer state.
            _promoTimerStatesComponentHolder.ToState(IdleStateId);
        }

        public void SetPromoTimerText(string text)
        {
            // The text is shown exactly as passed; no time formatting happens here.
            _textNode.SetText(text);
        }

        public void PromoExpired()
        {
            _promoStatesComponentHolder.ToState(OnPromoStateId);
            _promoTimerStatesComponentHolder.ToState(ExpiredStateId);
        }
    }
}
