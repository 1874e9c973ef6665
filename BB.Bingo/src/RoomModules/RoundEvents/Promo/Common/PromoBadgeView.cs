/*
 * Wraps a loaded promo badge scene so that promo code can update its countdown text and switch it
 * to the expired state.
 */
using Ioc;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using BB.Bingo.Room.Common.Promo;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    internal class PromoBadgeView : UiControl, IContentPromoBadgeView
    {
        private const string TimerTextId = "timer_txt";
        private const string ExpiredStateId = "expired";
        
        private readonly IControlComponentHolder _states;
        private AbstractTextRendererNode _timerText;

        public PromoBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The root node itself serves as the state holder. The cast gives null when the root
            // does not implement IControlComponentHolder.
            _states = rootNode as IControlComponentHolder;
        }
        
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // Runs after base initialization and looks up the timer text node by its id. While
            // that node is null, SetPromoTimerText does nothing.
            _timerText = Content.FindById<AbstractTextRendererNode>(TimerTextId);
        }

        public void SetPromoTimerText(string text)
        {
            _timerText?.SetText(text);
        }

        public void PromoStarted()
        {
        }
        
        public void PromoExpired()
        {
            _states.ToState(ExpiredStateId);
        }
    }
}
