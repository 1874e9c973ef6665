/*
 * Extends the thrown die view with a loop action typed as AbstractAction, rather than the
 * AbstractIntervalAction returned by the inherited getters.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using ContentSystem.Scenes;
    using Monosyne.Actions;
    using BB.Assets;

    internal interface IThrowingExtraDiceView : IThrowingDiceView, IContentView, IDisposableOwner, IDisposable
    {
        AbstractAction GetLoopAction();
    }
}
