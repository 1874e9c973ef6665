/*
 * Declares a wedge background view that can report a color count and takes a color by int index.
 */
using BB.Assets;

using ContentSystem.Scenes;

namespace BB.Features.DailyWheel.Views
{
    public interface IWedgeBackgroundView : IContentView, IDisposableOwner
    {
        int GetColorsCount();

        void SetColor(int index);
    }
}
