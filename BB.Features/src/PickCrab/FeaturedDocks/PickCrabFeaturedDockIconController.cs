/*
 * Lockable dock icon button controller for PickCrab that also forwards badge data to the data
 * updater. Each time the icon context updates, the base handling runs first. Then the first
 * PickCrab data badge on the item, if there is one, is passed to SetupContext. Items without such
 * a badge leave the updater untouched.
 */
using System.Linq;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Models;

namespace BB.Features.PickCrab.FeaturedDocks
{
	class PickCrabFeaturedDockIconController : LockableFeaturedDockIconButtonController
	{
		private readonly IPickCrabDataUpdater _pickCrabDataUpdater;
		private readonly IPickCrabDataProvider _pickCrabDataProvider;

		public PickCrabFeaturedDockIconController(
			FeaturedDockIconControllerBase.Parameters parameters,
			IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
			FeaturedDockEventAggregator featuredDockEventAggregator,
			IDockIconWrapperFactory iconWrapperFactory,
			IPickCrabDataUpdater pickCrabDataUpdater,
			IPickCrabDataProvider pickCrabDataProvider,
			IFeaturedDockCustomClickHandler[] customClickHandlers
		) : base(parameters, iconContextProvidersHolder, featuredDockEventAggregator, iconWrapperFactory,
			customClickHandlers)
		{
			_pickCrabDataUpdater = pickCrabDataUpdater;
			_pickCrabDataProvider = pickCrabDataProvider;
		}

		protected override void OnIconContextUpdated(FeaturedDockIconContext context)
		{
			base.OnIconContextUpdated(context);

			// OfType keeps only badges of type DataBadge<PickCrabBadgeDataModel>. If there are
			// several, only the first is used.
			var firstBadge = Item.Badges.OfType<DataBadge<PickCrabBadgeDataModel>>().FirstOrDefault();
			if (firstBadge != null) _pickCrabDataUpdater.SetupContext(firstBadge.Data);
		}
	}
}
