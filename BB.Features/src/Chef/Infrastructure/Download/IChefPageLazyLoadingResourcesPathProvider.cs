/*
 * Gives the resource paths a chef page loads lazily, chosen by its ChefPage value.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Infrastructure.Download
{
	internal interface IChefPageLazyLoadingResourcesPathProvider
	{
		IEnumerable<string> GetPaths(ChefPage page);
	}
}
