/*
 * Disposable FTUE round sounds player that adds sound scenes by priority, unloads them, and starts
 * or stops room background music.
 */
using System;
using BB.Assets;
using BB.Features.FtueRound.Infrastructure;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    interface IStandaloneRoundSoundsPlayer : IFtueRoundSoundsPlayer, IDisposable
    {
        void AddSoundsSceneByPriority(IContentView soundScene, int priority);

        void UnloadSoundsScenes();

        void StartRoomBackMusic();

        void StopRoomBackMusic();
    }
}
