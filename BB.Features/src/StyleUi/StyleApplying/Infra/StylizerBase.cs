/*
 * Typed base for stylizers. The untyped Stylize entry point checks that the node and the options
 * are of the subclass's expected types, records a NotSuitableStylizer or InvalidOptions error for
 * each mismatch, and calls the typed Stylize only when both match.
 */
namespace BB.Features.StyleUi.StyleApplying.Infra
{
    using BB.Features.StyleUi.Common.ErrorReporter;
    using BB.Features.StyleUi.StyleApplying.Common;
    using BB.Features.StyleUi.StyleApplying.Common.Models;

    using Monosyne.Scene.V3;

    internal abstract class StylizerBase<TNode, TOptions> : IStylizer
        where TNode : AbstractNode
        where TOptions : StyleNodeOptionsModelBase
    {
        public void Stylize(AbstractNode node, StyleNodeOptionsModelBase options, IStylizerExecutionContext context)
        {
            // Both checks run before the test, so a call with a wrong node and wrong options
            // reports two errors, not one.
            var nodeValid = this.ValidateNode(node, context);
            var optionsValid = this.ValidateOptions(node.Id, options, context);
            if (nodeValid && optionsValid)
            {
                this.Stylize((TNode)node, (TOptions)options, context);
            }
        }

        protected abstract void Stylize(TNode node, TOptions options, IStylizerExecutionContext context);

        private bool ValidateNode(AbstractNode node, IStylizerExecutionContext context)
        {
            if (node is TNode)
            {
                return true;
            }

            context.AddError(
                StyleUiErrorReason.NotSuitableStylizer,
                $"Stylizer (name={this.GetType().Name}) is not suitable for node (id={node.Id}, type={node.GetType().Name})");
            return false;
        }

        private bool ValidateOptions(
            string nodeId,
            StyleNodeOptionsModelBase options,
            IStylizerExecutionContext context)
        {
            // A null options value fails this test, which is how a config whose options could not
            // be converted ends up reported as InvalidOptions.
            if (options is TOptions)
            {
                return true;
            }

            context.AddError(
                StyleUiErrorReason.InvalidOptions,
                $"Invalid options for stylizer (name={this.GetType().Name}) of node (id={nodeId})");
            return false;
        }
    }
}
