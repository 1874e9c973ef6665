/*
 * Async factory for inbox item views, with two creation paths. A regular gift view is built from a
 * controller and a FeatureModel. A gifted-item view is built from a GiftItemModel. Each path takes
 * a CancellationToken and wraps its result in OperationResult.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
	public interface IInboxGiftItemViewFactory
	{
		Task<OperationResult<InboxGiftItemViewFactoryResult>> CreateRegularGiftViewAsync(ControllerBase controller, FeatureModel feature, CancellationToken cancellationToken);

		Task<OperationResult<IInboxGiftItemView>> CreateGiftedItemViewAsync(GiftItemModel giftModel, CancellationToken cancellationToken);
	}
}
