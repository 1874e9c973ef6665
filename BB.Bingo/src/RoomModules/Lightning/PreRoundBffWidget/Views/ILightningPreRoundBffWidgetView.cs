/*
 * Declares the pre-round widget view, whose only member of its own is the MinigameButtonClicked
 * event.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views
{
    internal interface ILightningPreRoundBffWidgetView : IContentView, IDisposableOwner, IDisposable
    {
        event Action MinigameButtonClicked;
    }
}
