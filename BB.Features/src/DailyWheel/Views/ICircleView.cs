/*
 * Declares a circle view that exposes its wedges as a ContainerNode array and has a Show call; it
 * is both a disposable owner and itself disposable.
 */
using BB.Assets;

using ContentSystem.Scenes;
using Monosyne.Scene.V3;

using System;

namespace BB.Features.DailyWheel.Views
{
    public interface ICircleView : IContentView, IDisposableOwner, IDisposable
    {
        ContainerNode[] Wedges { get; }

        void Show();
    }
}
