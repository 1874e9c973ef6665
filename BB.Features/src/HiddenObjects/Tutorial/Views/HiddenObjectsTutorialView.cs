/*
 * Wraps the tutorial scene root. The constructor adds progress bar scaling to the root, and
 * CreateTooltipComponent finds the node with the given id through FindByIdAndVerify and pairs it
 * with that id in a tooltip component.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Tutorial.Views
{
    class HiddenObjectsTutorialView : UiControl, IHiddenObjectsTutorialView
    {
        public HiddenObjectsTutorialView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            MiniGameUtils.AddProgressBarScale(rootNode);
        }
        public ISaveUpTutorialTooltipComponent CreateTooltipComponent(string nodeId)
        {
            return new SaveUpTutorialTooltipComponent(nodeId, _rootNode.FindByIdAndVerify<AbstractNode>(nodeId));
        }
    }
}
