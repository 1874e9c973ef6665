/*
 * Declares the friend-gifting service used by views. Methods take a controller and a cancellation
 * token, and most also take the chef and ingredient ids and a view context. Results come back as
 * operation results holding friend ids, friend view models, button data or no value.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Bsn;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefIngredientsGiftingService
	{
		/// <summary>
		/// A single method takes a filter argument, whereas the raw API exposes a separate
		/// friend-id call per list.
		/// </summary>
		Task<IOperationResult<string[]>> GetFriendsIdsAsync(
			ControllerBase controller,
			int chefId,
			int ingredientId,
			string search,
			GiftCenterFriendsFilter filter,
			IViewContext viewContext,
			CancellationToken token
		);

		Task<IOperationResult<FriendViewModel[]>> GetFriendsForRequestIngredientAsync(ControllerBase controller,
			int chefId, int ingredientId, string[] friendsIds, IViewContext viewContext, CancellationToken token);

		Task<IOperationResult<FriendViewModel[]>> GetFriendsForSendIngredientAsync(ControllerBase controller,
			int chefId, int ingredientId, string[] friendsIds, IViewContext viewContext, CancellationToken token);

		/// <summary>
		/// Unlike the other members, this takes no chef or ingredient id and returns the concrete
		/// OperationResult rather than the interface.
		/// </summary>
		Task<OperationResult<ChefHelpFriendsButtonDataViewModel>> GetChefHelpFriendsButtonDataAsync(
			ControllerBase controller,
			CancellationToken token);

		Task<IOperationResult> RequestIngredientFromFriendsAsync(
			ControllerBase controller,
			int chefId,
			int ingredientId,
			string[] friendIds,
			IViewContext viewContext,
			CancellationToken token
		);

		Task<IOperationResult> SendIngredientToFriendsAsync(
			ControllerBase controller,
			int chefId,
			int ingredientId,
			string[] friendIds,
			string message,
			IViewContext viewContext,
			CancellationToken token
		);
	}
}
