/*
 * Data holder for one thread in a crash report: its id, its list of stack frames and an exception
 * record.
 */
using System.Collections.Generic;

namespace BB.App.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterThreadDto
    {
        public int id;
        public IList<AppCenterStackFrameDto> frames;
        public AppCenterExceptionDto exception;
    }
}
