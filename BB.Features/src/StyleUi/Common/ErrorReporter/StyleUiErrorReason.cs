/*
 * Reasons attached to StyleUi errors and warnings, as passed to IStylizerExecutionContext.AddError
 * and AddWarning; ApplyStyleFailed is 0, the default.
 */
namespace BB.Features.StyleUi.Common.ErrorReporter
{
    public enum StyleUiErrorReason
    {
        ApplyStyleFailed,
        NotSuitableStylizer,
        NodeNotFound,
        UnsupportedNodeType,
        UnsupportedProtocolVersion,
        InvalidOptions,
        InvalidConfig,
        ScopeDisposed,
        ObsoleteOption,
        PreloadBundleFailed
    }
}
