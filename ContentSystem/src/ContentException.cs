/*
 * Exception type raised by the content system for lookup, registration and unregistration
 * failures.
 */
using System;


namespace ContentSystem
{
	public class ContentException : Exception
	{
		public ContentException(string message) : base(message)
		{
		}


		public ContentException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
