/*
 * Exception tree node. Frames and innerExceptions stay null when the metadata lacks them.
 */
using System.Collections.Generic;

namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterExceptionDto
    {
        public string type;

        public string message;

        public string stackTrace;

        public string wrapperSdkName;

        public IList<AppCenterExceptionDto> innerExceptions;

        public IList<AppCenterStackFrameDto> frames;
    }
}
