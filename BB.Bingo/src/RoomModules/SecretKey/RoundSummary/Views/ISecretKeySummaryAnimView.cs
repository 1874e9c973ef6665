/*
 * Declares a disposable content view whose only own member returns an AbstractAction for the
 * caller to run.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary.Views
{
    public interface ISecretKeySummaryAnimView : IContentView, IDisposableOwner, IDisposable
    {
        AbstractAction ToPick();
    }
}
