/*
 * An IFtueUserComponent whose ConfigureUser does nothing with the user or avatar placeholder.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial.View
{
    internal class StubFtueUserComponent : IFtueUserComponent
    {
        public void ConfigureUser(FtueUser user, ContainerNode avatarPlaceholder)
        {
        }
    }
}
