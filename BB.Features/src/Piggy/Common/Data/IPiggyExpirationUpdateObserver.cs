/*
 * Observes a piggy expiration TimeSpan; because it is IDisposable, its owner must dispose it.
 */
using System;

namespace BB.Features.Piggy.Common.Data
{
	internal interface IPiggyExpirationUpdateObserver : IDisposable
	{
		void ObserveExpiration(TimeSpan timeSpan);
	}
}
