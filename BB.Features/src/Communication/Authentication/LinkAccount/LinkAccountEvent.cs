/*
 * Empty marker event; only its type carries meaning when raised.
 */
using BB.Controllers;

namespace BB.Features.Communication.Authentication.LinkAccount
{
    public class LinkAccountEvent : IEvent { }
}
