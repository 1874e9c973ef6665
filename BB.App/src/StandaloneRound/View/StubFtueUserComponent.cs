/*
 * Satisfies the FTUE user component contract while leaving both the user and the avatar
 * placeholder untouched.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneRound.View;

internal class StubFtueUserComponent : IFtueUserComponent
{
    public void ConfigureUser(FtueUser user, ContainerNode avatarPlaceholder)
    {
    }
}
