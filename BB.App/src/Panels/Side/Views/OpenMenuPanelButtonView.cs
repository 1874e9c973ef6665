/*
 * Wraps the side-panel menu button node. It forwards clicks on the "menu" child through its own
 * Clicked event, builds the VIP chat unread-messages component from the "amount" holder and
 * "amount_txt" text nodes, and lets Hidden toggle the content.
 */
namespace BB.App.Panels.Side.Views
{
    using System;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.VipChat.Views;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class OpenMenuPanelButtonView : UiControl, IOpenMenuPanelButtonView
    {
        /// <summary>
        /// Starts with an empty delegate, so Clicked() can be raised with no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public string NavigationTag => "SidePanelButton";

        public IVipChatUnreadMessagesComponent UnreadMessagesComponent { get; }
        public bool Hidden
        {
            set => Content.Hidden = value;
        }

        public OpenMenuPanelButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<Monosyne.Scene.Components.IControlComponentHolder, AbstractTextRendererNode, IVipChatUnreadMessagesComponent> unreadMessagesComponentFactory) : base(rootNode, contentManager)
        {
            AbstractButtonNode menuButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("menu");
            menuButton.Clicked += () =>
            {
                Clicked();
            };

            Monosyne.Scene.Components.IControlComponentHolder amountNode = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("amount");
            AbstractTextRendererNode amountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_txt");
            UnreadMessagesComponent = unreadMessagesComponentFactory.Invoke(amountNode, amountTextNode);
        }

        /// <summary>
        /// Cancelling raises Clicked, so subscribers react as if the button were pressed, and
        /// reports the cancel as closed while animating.
        /// </summary>
        public CancelResult Cancel()
        {
            Clicked();
            return CancelResult.ClosedWhileAnimation;
        }
    }
}
