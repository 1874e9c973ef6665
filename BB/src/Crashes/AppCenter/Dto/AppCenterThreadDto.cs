/*
 * A crash thread with its frames and an optional exception that has no wrapperSdkName.
 */
using System.Collections.Generic;

namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterThreadDto
    {
        public int id;

        public IList<AppCenterStackFrameDto> frames;

        public AppCenterExceptionDto exception;
    }
}
