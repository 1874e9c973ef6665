/*
 * Promo countdown widget for the minigame. Its root node doubles as its state holder, and
 * "time_tf" shows whatever text the caller formats. The start of the promo changes nothing here.
 * Expiry switches the root to the "expire" state.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    internal class GachaPromoTimerView : UiControl, IGachaPromoTimerView
    {
        private const string ExpireState = "expire";

        private readonly IControlComponentHolder _states;
        private readonly AbstractTextRendererNode _timerText;

        public GachaPromoTimerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The cast requires the root node itself to carry the control states.
            _states = (IControlComponentHolder)rootNode;
            _timerText = rootNode.FindById<AbstractTextRendererNode>("time_tf");
        }

        public void SetPromoTimerText(string text)
        {
            _timerText.SetText(text);
        }

        public void PromoStarted()
        {
        }

        public void PromoExpired()
        {
            _states.ToState(ExpireState);
        }
    }
}
