/*
 * Declares a tooltip view that is shown into a given ContainerNode and displays an int level.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.DailyWheel.Views
{
    public interface INextLevelTooltip : IContentView, IDisposableOwner
    {
        void Show(ContainerNode node);

        void SetLevel(int level);
    }
}
