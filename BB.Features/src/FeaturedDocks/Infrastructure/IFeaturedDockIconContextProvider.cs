/*
 * Declares a provider whose Update takes an icon context and whose Updated event carries one.
 */
using System;

namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IFeaturedDockIconContextProvider
	{
		event Action<FeaturedDockIconContext> Updated;

		void Update(FeaturedDockIconContext featuredDockIconContext);
	}
}
