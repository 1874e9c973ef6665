/*
 * Exposes the drawing editor's scene nodes that the coloring tutorial points at: filled areas,
 * painters, drawings and tab.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    public interface IColoringTutorialDrawingEditorElementsHolder
    {
        AbstractNode FilledAreasNode { get; }
        AbstractNode PaintersNode { get; }
        AbstractNode[] DrawingNodes { get; }
        AbstractNode TabNode { get; }
    }
}
