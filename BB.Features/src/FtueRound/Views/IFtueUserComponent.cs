/*
 * Sets up a user's display and places the avatar into a given container node.
 */
using BB.Features.FtueRound.Models;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views {
    public interface IFtueUserComponent {
        void ConfigureUser(FtueUser user, ContainerNode avatarPlaceholder);
    }
}
