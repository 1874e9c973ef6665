/*
 * Checks a StyleUiModel in order: protocol version, then construction status, then config
 * contents. It returns false at the first failure. Version and content failures are reported with
 * the resource path when one exists; a status failure returns false without any report.
 */
using BB.Features.StyleUi.Common.ErrorReporter;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using BB.Utils;

namespace BB.Features.StyleUi.Common.Validators
{
    internal class StyleUiModelValidator : IStyleUiModelValidator
    {
        private readonly IStyleUiErrorHandler _styleUiErrorHandler;

        public StyleUiModelValidator(IStyleUiErrorHandler styleUiErrorHandler)
        {
            _styleUiErrorHandler = styleUiErrorHandler;
        }

        public bool ValidateModel(StyleUiModel styleUi, bool ignoreMinorErrors)
        {
            // Versions below 1 fail, for example StyleUiModel.Unsupported with -1. Because this
            // check comes first, that model is reported as an unsupported version and not as an
            // invalid config.
            if (styleUi.IsVersionSupported == false)
            {
                _styleUiErrorHandler.Handle(styleUi.StyleConfig?.ResourcePath,
                    new StyleUiOperationError(
                        StyleUiErrorReason.UnsupportedProtocolVersion,
                        message: $"Unsupported style ui protocol version {styleUi.ProtocolVersion}"));

                return false;
            }

            // NoErrors always passes, MinorErrors passes only when ignoreMinorErrors is true, and
            // any other status fails.
            if (styleUi.ConfigConstructionStatus != Dto.StyleConfigConstructionStatus.NoErrors &&
                !(styleUi.ConfigConstructionStatus == Dto.StyleConfigConstructionStatus.MinorErrors &&
                  ignoreMinorErrors))
            {
                return false;
            }

            // A null StyleConfig is treated as invalid and reported below.
            if (styleUi.StyleConfig?.IsValid == true)
            {
                return true;
            }

            _styleUiErrorHandler.Handle(styleUi.StyleConfig?.ResourcePath,
                new StyleUiOperationError(
                    StyleUiErrorReason.InvalidConfig,
                    message: "Resource path and/or nodes section does not exist"));

            return false;
        }
    }
}
