/*
 * Declares a synchronous Execute that takes a ControllerBase and returns nothing.
 */
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
    public interface IInitializeSocialBubbleCommand
    {
        void Execute(ControllerBase controller);
    }
}
