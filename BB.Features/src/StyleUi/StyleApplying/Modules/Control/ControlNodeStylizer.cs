/*
 * Stylizes a control node by switching it to the state named in the options. A null state leaves
 * the node untouched.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Control
{
    using BB.Features.StyleUi.Common.ErrorReporter;

    using Common;

    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    using MonosyneExt.Utils;

    internal class ControlNodeStylizer : Infra.StylizerBase<ControlNode, StyleControlNodeOptionsModel>
    {
        protected override void Stylize(
            ControlNode node, StyleControlNodeOptionsModel options, IStylizerExecutionContext context)
        {
            if (options.State != null)
            {
                SetupState(node, options.State, context);
            }
        }

        private static void SetupState(IControlComponentHolder node, string state, IStylizerExecutionContext context)
        {
            try
            {
                StateUtils.ToState(node, state);
            }
            catch (InvalidStateException e)
            {
                context.AddError(StyleUiErrorReason.ApplyStyleFailed, "Failed to set node state", e);
            }
        }
    }
}
