/*
 * Error context for StyleUi failures. It is reported under DomainCode.StyleUi with a message built
 * from the resource path and reason; GroupId is stored but not included in that message.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.StyleUi.Common.ErrorReporter
{
    internal sealed class StyleUiErrorContext : ErrorContextBase
    {
        public readonly string ResourcePath;
        public readonly string ErrorReason;
        public readonly string GroupId;

        public StyleUiErrorContext(string resourcePath, StyleUiErrorReason errorReason, string groupId)
        {
            ResourcePath = resourcePath;
            // Format "G" stores the enum member's name rather than its number.
            ErrorReason = errorReason.ToString("G");
            GroupId = groupId;
        }

        public override DomainCode DomainCode => DomainCode.StyleUi;
        public override string DomainMessage => $"resourcePath:{ResourcePath}, errorReason:{ErrorReason}";
    }
}
