/*
 * Binds the standard meta event widget's scene nodes and wraps them in small setters. The
 * constructor finds the button, the state holders and the text nodes by id once and keeps them in
 * readonly fields. Button clicks come out as this view's Clicked event. Each setter switches a
 * holder to a named state or sets a label's text.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public class MetaEventWidgetView : BB.Assets.ContentView, IMetaEventWidgetView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _availableItems;
        
        private readonly Monosyne.Scene.Components.IControlComponentHolder _redDotNotification;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _countdown;
        private readonly AbstractTextRendererNode _countdownText;
        private readonly AbstractTextRendererNode _redDotNotificationText;

        /// <summary>
        /// The empty default handler means Clicked can always be raised, even with no subscribers,
        /// without a null reference.
        /// </summary>
        public event Action Clicked = () => { };

        public MetaEventWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The lambda reads Clicked at click time, so subscribers added after construction are
            // also called.
            rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("meta_events_btn")
                .Clicked += () => Clicked();

            _availableItems = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("available_items");

            _redDotNotification = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("rdn_stm");
            _countdown = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("meta_events_timer_stm");
            _countdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("meta_events_timer_text");

            // The red-dot count label here is rdn_count, which differs from the craft view's
            // balance labels.
            _redDotNotificationText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rdn_count");
        }

        public void ShowRedDotNotification()
        {
            // Show and hide set the same red-dot holder to shown or empty, so the later call
            // decides.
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

        /// <summary>
        /// ShowCountdown, HideCountdown and ExpireCountdown all target the one countdown holder.
        /// SetCountdownValue changes only the text, not the state.
        /// </summary>
        public void ShowCountdown()
        {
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
            // The state name is built as item_ plus the number, for example 5 gives item_5 and -1
            // gives item_-1.
            _availableItems.ToState($"item_{availableItem}");
        }
    }
}
