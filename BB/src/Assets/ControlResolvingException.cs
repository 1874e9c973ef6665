/*
 * Exception for failures to build a UI control; UiControlResolver wraps the underlying failure as
 * its inner exception.
 */
using System;

namespace BB.Assets
{
	public class ControlResolvingException : Exception
	{
		public ControlResolvingException()
		{
		}

		public ControlResolvingException(string message) : base(message)
		{
		}

		public ControlResolvingException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
