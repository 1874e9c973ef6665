/*
 * Fills a PvP user profile component from a user model.
 */
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Core.Views;

namespace BB.Features.Pvp.Core.Commands
{
    internal interface IPvpSetupUserProfileCommand
    {
        void Execute(PvpUserModel user, IPvpUserProfileComponent profileComponent);
    }
}
