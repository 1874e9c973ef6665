/*
 * Tooltip that appears synchronously but disappears as an awaited Task and exposes a Hiding event.
 * Its content can be set, removed, or swapped asynchronously with an animation direction.
 */
using BB.Assets;
using BB.Features.Views;
using BB.UI.Controls;
using System;
using System.Threading.Tasks;

namespace BB.Features.Bsn.Nfc.Views
{
    public interface IMiztyTooltipView : ITooltip, IContentView
    {
        event Action Hiding;
        void Appear();
        Task DisappearAsync();
        void SetContent(IContentView content);
        Task SwapContentAsync(IContentView content, AnimationDirection direction);
        void RemoveContent();
    }
}
