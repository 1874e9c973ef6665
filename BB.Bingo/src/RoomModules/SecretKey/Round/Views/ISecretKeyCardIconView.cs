/*
 * Declares a disposable content view that exposes a ControlNode of icon states and returns
 * interval actions from Show and Found, which the caller then runs.
 */
using System;
using System.Runtime.CompilerServices;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.SecretKey.Round.Views
{
    public interface ISecretKeyCardIconView : IContentView, IDisposableOwner, IDisposable
    {
        ControlNode IconStates { get; }
        AbstractIntervalAction Show();
        AbstractIntervalAction Found();
    }
}
