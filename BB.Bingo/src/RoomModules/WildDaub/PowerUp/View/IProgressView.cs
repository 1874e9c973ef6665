/*
 * Describes a progress view that takes its total time and its updates as TimeSpan values, shows
 * asynchronously, can show a glow, and hides synchronously.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp.View
{
    internal interface IProgressView : IContentView, IDisposableOwner
    {
        void SetTotalTime(TimeSpan seconds);

        Task ShowAsync();

        void ShowGlow();

        void Update(TimeSpan seconds);

        void Hide();
    }
}
