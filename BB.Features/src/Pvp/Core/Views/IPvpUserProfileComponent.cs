/*
 * A PvP user profile view with avatar and flag placeholder containers, and a setter that takes the
 * user model.
 */
using BB.Features.Pvp.Core.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Views
{
    internal interface IPvpUserProfileComponent
    {
        ContainerNode AvatarPlaceholder { get; }
        ContainerNode FlagPlaceholder { get; }

        void SetInfo(PvpUserModel user);
    }
}
