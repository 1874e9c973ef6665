/*
 * An async event carrying a chef link action and an open source, both fixed at construction in
 * readonly fields.
 */
using BB.Controllers;
using BB.Features.Chef.Popup;

namespace BB.Features.Events
{
    public class OpenChefEvent : AsyncEvent
    {
        public readonly ChefLinkAction LinkAction;
        public readonly ChefOpenSource OpenSource;

        public OpenChefEvent(ChefLinkAction linkAction, ChefOpenSource openSource)
        {
            LinkAction = linkAction;
            OpenSource = openSource;
        }
    }
}
