/*
 * Applies a style config's node styles to a scene node, or to a content view's root content,
 * through the injected style applier. A null view, node or config returns false without applying
 * anything. Errors from the applier are passed to the error handler, grouped under the config's
 * resource path. The method returns the operation's success flag.
 */
using BB.Assets;
using BB.Features.StyleUi.Common.ErrorReporter;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.StyleApplying;
using Monosyne.Scene.V3;

namespace BB.Features.StyleUi
{
    /// <summary>
    /// Processes stylizing given model with config for node or content node.
    /// </summary>
    internal class StyleUiProcessor : IStyleUiProcessor
    {
        private readonly IStyleUiErrorHandler _styleUiErrorHandler;
        private readonly IStyleApplier _styleApplier;

        public StyleUiProcessor(IStyleUiErrorHandler styleUiErrorHandler, IStyleApplier styleApplier)
        {
            _styleUiErrorHandler = styleUiErrorHandler;
            _styleApplier = styleApplier;
        }
        
        public bool TryStylizeView(IContentView contentView, StyleConfigsModel styleConfigs)
        {
            // Short-circuits on a null view, so Content is never read from null.
            return contentView != null && TryStylizeNode(contentView.Content, styleConfigs);
        }

        public bool TryStylizeNode(AbstractNode node, StyleConfigsModel styleConfigs)
        {
            if (node == null || styleConfigs == null)
            {
                return false;
            }
            
            var styleOperation = _styleApplier.ApplyStyle(node, styleConfigs.Nodes);
            if (styleOperation.HasErrors)
            {
                // The config's resource path is used as the group id, so errors from one config
                // are reported together.
                _styleUiErrorHandler.HandleWithGroupId(styleConfigs.ResourcePath, styleOperation.Errors);
            }

            return styleOperation.IsSuccess;
        }
    }
}
