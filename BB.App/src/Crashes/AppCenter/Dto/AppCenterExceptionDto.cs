/*
 * Serialized exception, nested through innerExceptions to whatever depth the metadata has; null
 * lists are omitted.
 */
using System.Collections.Generic;

namespace BB.App.Crashes.AppCenter.Dto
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
