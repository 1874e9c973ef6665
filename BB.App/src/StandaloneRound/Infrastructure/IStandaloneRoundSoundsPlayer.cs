/*
 * Sound player for the standalone round that extends the FTUE round player and is disposable.
 * Sound scenes are added with an integer priority and unloaded together, and room background music
 * can be started and stopped.
 */
using System;
using BB.Assets;
using BB.Features.FtueRound.Infrastructure;

namespace BB.App.StandaloneRound.Infrastructure
{
    internal interface IStandaloneRoundSoundsPlayer : IFtueRoundSoundsPlayer, IDisposable
    {
        void AddSoundsSceneByPriority(IContentView soundScene, Int32 priority);
        void UnloadSoundsScenes();

        void StartRoomBackMusic();
        void StopRoomBackMusic();
    }
}
