/*
 * Exposes the studio popup nodes the coloring tutorial highlights: the drawing preview, the
 * drawing rewards with their control states, the album rewards and the button that leads to the
 * editor.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    internal interface IColoringTutorialStudioElementsHolder
    {
        AbstractNode DrawingPreviewNode { get; }
        AbstractNode DrawingRewardsNode { get; }
        IControlComponentHolder DrawingRewardsStates { get; }
        AbstractNode AlbumRewardsNode { get; }
        AbstractButtonNode GoToEditorButtonNode { get; }
    }
}
