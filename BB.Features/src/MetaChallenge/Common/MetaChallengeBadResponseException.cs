/*
 * Exception for bad meta challenge responses; both constructors pass straight through to
 * AppException.
 */
using System;
using Core;

namespace BB.Features.MetaChallenge.Common
{
	public class MetaChallengeBadResponseException : AppException
	{
		public MetaChallengeBadResponseException(string message) : base(message)
		{
		}

		public MetaChallengeBadResponseException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
