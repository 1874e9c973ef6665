/*
 * Declares a recompletion tooltip on top of the tooltip and content-view contracts. It raises
 * Hidden and offers an async hide that takes a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal interface IChefRecompletionTooltip : ITooltip, IContentView, IDisposableOwner
    {
        event Action Hidden;

        Task HideAsync(CancellationToken token);
    }
}
