/*
 * The PvP popup: a cancellable content view with a result and popup base behavior. It holds lobby,
 * duel and matching containers and a sound player that exposes the background music playback.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra.Coordinators;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Pvp.Core.Views
{
    internal interface IPvpPopupView : IContentViewWithResult<Unit>, ICancallable, IPopupViewBase
    {
        ContainerNode Lobby { get; }
        ContainerNode Duel { get; }
        ContainerNode Matching { get; }
        IPvpSoundPlayer SoundPlayer { get; }
        IDisposable BlockNavigation();
    }

    internal interface IPvpSoundPlayer
    {
        IMusicPlayback BackgroundMusicPlayback { get; }
    }
}
