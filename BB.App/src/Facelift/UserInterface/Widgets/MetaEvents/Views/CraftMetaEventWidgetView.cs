/*
 * Binds a meta event widget's scene nodes and exposes them as simple setters. The constructor
 * looks up the button, the three state holders and the text nodes by id once. The button's click
 * is re-raised as this view's Clicked event. Each setter then either switches a holder to a named
 * state or writes a label. Next to the plain widget view, it adds a second balance label for the
 * market.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public class CraftMetaEventWidgetView : BB.Assets.ContentView, ICraftMetaEventWidgetView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _availableItems;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _redDotNotification;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _countdown;
        private readonly AbstractTextRendererNode _countdownText;
        private readonly AbstractTextRendererNode _redDotNotificationText;

        private readonly AbstractTextRendererNode _redDotNotificationMarketText;

        /// <summary>
        /// Starting with an empty handler means raising Clicked with no subscribers cannot throw a
        /// null reference.
        /// </summary>
        public event Action Clicked = () => { };

        public CraftMetaEventWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The button's click is forwarded through a lambda that reads Clicked when the click
            // happens, so handlers added later are still reached.
            rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("meta_events_btn")
                .Clicked += () => Clicked();

            _availableItems = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("available_items");

            _redDotNotification = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("rdn_stm");
            _countdown = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("meta_events_timer_stm");
            _countdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("meta_events_timer_text");
            // In this view the red-dot value goes to the event balance label, and a separate
            // market balance label is bound below.
            _redDotNotificationText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_balance");
            _redDotNotificationMarketText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_market_balance");
        }

        public void ShowRedDotNotification()
        {
            // Showing and hiding drive the same holder, using the state names shown and empty.
            _redDotNotification.ToState("shown");
        }

        public void HideRedDotNotification()
        {
            _redDotNotification.ToState("empty");
        }

        public void SetRedDotNotificationValue(string value)
        {
            _redDotNotificationText.SetText(value);
        }

        public void SetRedDotNotificationMarketValue(string value)
        {
            // This only writes the market label. It does not change the red-dot holder's state.
            _redDotNotificationMarketText.SetText(value);
        }

        public void ShowCountdown()
        {
            // ShowCountdown, HideCountdown and ExpireCountdown all switch the one countdown
            // holder, among shown, empty and expired. Setting the text does not change the state.
            _countdown.ToState("shown");
        }

        public void HideCountdown()
        {
            _countdown.ToState("empty");
        }

        public void ExpireCountdown()
        {
            _countdown.ToState("expired");
        }

        public void SetCountdownValue(string value)
        {
            _countdownText.SetText(value);
        }

        public void SetAvailableItem(int availableItem)
        {
            // The state name is item_ followed by the number, so 3 selects item_3, 0 selects
            // item_0 and -1 selects item_-1.
            _availableItems.ToState($"item_{availableItem}");
        }
    }
}
