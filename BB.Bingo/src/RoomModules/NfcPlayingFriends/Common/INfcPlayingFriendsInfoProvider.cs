/*
 * Module info provider that exposes three timing values for friend notifications, each held as a
 * TimeSpan that carries its own unit.
 */
using BB.Bingo.Room.Modules.Common;
using System;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
    public interface INfcPlayingFriendsInfoProvider : IModuleInfoProvider
    {
        TimeSpan ShowDurationSec { get; }
        TimeSpan DisableBeforeRoundCountdownSec { get; }
        TimeSpan CountdownAfterNotificationSec { get; }
    }
}
