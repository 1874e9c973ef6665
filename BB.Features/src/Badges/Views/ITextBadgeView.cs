/*
 * Badge view contract that shows one text string supplied by the caller.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Badges.Views
{
    public interface ITextBadgeView: IContentView, IDisposableOwner
    {
        void SetText(string text);
    }
}
