/*
 * Content view that shows a star count as a long, an unlock-key flag and progress info.
 */
using BB.Features.Stars.Models;
using BB.Assets;

namespace BB.Features.Stars.Views
{
    public interface IStarsView : IContentView
    {
        bool UnlockKeyVisible { set; }
        void SetStars(long amount);
        void SetInfo(StarsProgressInfo info);
    }
}
