/*
 * Dish image view that takes its remote resource node cache through SetCache, separate from the
 * image path, and is disposable.
 */
#nullable enable

using System;
using BB.Features.Chef.Infrastructure.Cache;

namespace BB.Features.Chef.Popup.Common.Components
{
	internal interface IChefDishImageComponent : IDisposable
	{
		void SetCache(IRemoteResourceNodesCache cache);
		void SetDishImage(string imagePath);
	}
}
