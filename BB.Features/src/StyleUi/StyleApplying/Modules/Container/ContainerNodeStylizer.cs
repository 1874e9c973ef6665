/*
 * Stylizes a container node by optionally nesting a second style UI inside it. A valid child
 * config becomes a view from the injected factory, sized to the container, and is added as the
 * container's child.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Container
{
    using System;

    using BB.Assets;
    using BB.Features.StyleUi.Common.ErrorReporter;
    using BB.Features.StyleUi.Common.Models;

    using Common;
    using Monosyne.Scene.V3;

    using Monosyne;

    using Views;

    internal class ContainerNodeStylizer : Infra.StylizerBase<ContainerNode, StyleContainerNodeOptionsModel>
    {
        private readonly Func<StyleConfigsModel, Size, IStyleUiRemoteView> _remoteViewFactory;

        public ContainerNodeStylizer(Func<StyleConfigsModel, Size, IStyleUiRemoteView> remoteViewFactory)
        {
            _remoteViewFactory = remoteViewFactory;
        }

        protected override void Stylize(
            ContainerNode node, StyleContainerNodeOptionsModel options, IStylizerExecutionContext context)
        {
            // A null child config leaves the node unchanged and records nothing.
            if (options.ChildStyleConfig != null)
            {
                this.SetupChildStyle(node, options.ChildStyleConfig, context);
            }
        }

        private void SetupChildStyle(
            ContainerNode node,
            StyleConfigsModel childStyleConfig,
            IStylizerExecutionContext context)
        {
            if (childStyleConfig.IsValid)
            {
                // The child view is created with the container's bounding size as it is at this
                // moment.
                var view = _remoteViewFactory.Invoke(childStyleConfig, node.BoundingRect.Size());
                node.AddChild(view);
            }
            else
            {
                // An invalid config adds no child and records an InvalidConfig error.
                context.AddError(
                    StyleUiErrorReason.InvalidConfig,
                    $"Child config for node (id={node.Id}) is not valid");
            }
        }
    }
}
