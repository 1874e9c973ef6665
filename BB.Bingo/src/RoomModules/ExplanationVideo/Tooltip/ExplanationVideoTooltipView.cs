/*
 * View for the explanation-video tooltip. It builds a tooltip component from the bundle's
 * "tooltip" node and exposes both the component and that node so the controller can show it and
 * highlight it.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ExplanationVideo.Tooltip
{
    internal class ExplanationVideoTooltipView : UiControl, IExplanationVideoTooltipView
    {
        public ExplanationVideoTooltipView(
            InputManager inputManager,
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The same "tooltip" node serves as both the container and the control-component
            // holder. FindByIdAndVerify is used for each lookup, in contrast to the plain FindById
            // calls in the other views.
            var component = new TooltipComponent(
                inputManager,
                _rootNode.FindByIdAndVerify<ContainerNode>("tooltip")
              , _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("tooltip"));

            TooltipComponent = component;
            
            // The component is passed to AddOwnership on this view.
            AddOwnership<ITooltipComponent>(TooltipComponent);
            
            TooltipNode = _rootNode.FindByIdAndVerify<AbstractNode>("tooltip");
        }

        public ITooltipComponent TooltipComponent { get; }

        public AbstractNode TooltipNode { get; }
    }
}
