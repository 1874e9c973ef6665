/*
 * A fly-item view used as one part of a crazy effect, which adds only a setter that moves its
 * content to a given position.
 */
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorCrazyEffectPartView : DaubByColorFlyItemView, IDaubByColorCrazyEffectPartView
    {
        public DaubByColorCrazyEffectPartView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
        
        public void SetPosition(Vector2D position)
        {
            Content.TransformModel.Position = position;
        }
    }
}
