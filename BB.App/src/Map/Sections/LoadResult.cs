/*
 * Holds the outcome of a load: success exactly when no exception is stored.
 */
using System;

namespace BB.App.Map.Sections
{
	public class LoadResult
	{
		public readonly Exception Exception;

		public LoadResult()
		{
		}

		public LoadResult(Exception exception)
		{
			Exception = exception;
		}

		public bool Completed => Exception == null;
	}
}
