/*
 * Craft dock view bound to nodes found by id in the given root: a widget state holder, a text node
 * for the event symbol balance, a text node for the market balance, and a countdown timer built
 * over the same root. The badge methods end the timer, start it toward a time, or set one balance
 * text with comma separators. Reset only switches the widget state and leaves the texts and the
 * timer as they are. The view owns the timer and disposes it with itself.
 */
using System;
using BB.Assets;
using BB.Features.Craft.Common;
using BB.Features.Craft.Common.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Craft.FeaturedDocks
{
    internal class CraftDockView : UiControl, ICraftDockView
    {
        private readonly IControlComponentHolder _widgetStates;
        private readonly AbstractTextRendererNode _symbolBalanceTextNode;
        private readonly AbstractTextRendererNode _marketSymbolBalanceTextNode;
        private readonly TimerCountdownComponent _timerComponent;

        public CraftDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The lookups run once, so the layout under rootNode must contain each of these ids.
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget");
            _symbolBalanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_balance");
            _marketSymbolBalanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_market_balance");
            // The timer is created here and not found in the layout, so this view owns it.
            _timerComponent = new TimerCountdownComponent(_rootNode);
        }

        public void AsExpired()
        {
            _timerComponent.OnEnded();
        }

        public void AsExpiredIn(DateTime time)
        {
            _timerComponent.StartTimer(time);
        }

        public void AsNewCounter(int balance)
        {
            _symbolBalanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void AsNewMarketCounter(int balance)
        {
            _marketSymbolBalanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void Reset()
        {
            // The balance texts and the timer are not cleared, so values set earlier stay visible
            // after a reset.
            _widgetStates.ToState("logo_anim");
        }

        protected override void OnDispose()
        {
            // The timer is disposed before the base cleanup because this view created it.
            _timerComponent.Dispose();
            base.OnDispose();
        }
    }
}
