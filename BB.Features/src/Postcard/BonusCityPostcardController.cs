/*
 * Postcard controller for bonus cities that keeps the whole base postcard flow and changes only
 * three hooks. The popup slides in with a move-right transition, but only when the parameters ask
 * for a horizontal open animation. Any close whose result is neither cancelled, Close nor
 * StartGame slides out with a move-left transition. Badge parameters are built with the flag set
 * to true.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.Inventory;
using BB.Features.Models;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Builders;
using BB.Features.Postcard.Common;
using BB.Features.Postcard.Views;
using BB.Features.Utils;
using Core;
using Ioc;
using System;

namespace BB.Features.Postcard
{
	public class BonusCityPostcardController : CityPostcardControllerBase
	{
		/// <summary>
		/// Passes every dependency through to the base class unchanged; this class holds no state
		/// of its own.
		/// </summary>
		public BonusCityPostcardController (PostcardController.Parameters parameters, IControllerFactory controllerFactory,
			IShowPopupCommand showPopupCommand, Func<int, ICityFacade> cityFacadeFactory,
			Func<int, ICityAssetsLoader> cityAssetsLoaderFactory, IPostcardFactory postcardContentFactory,
			ILocker locker, IShowingBehaviorBuilder showingBehaviorBuilder,
			IOpenUserInventoryCommand openUserInventoryCommand,
			IFillPostcardDynamicInfoCommand fillPostcardDynamicInfoCommand,
			global::EventStream.IEventStream eventStream,
			ILoadCityAssetsCommand loadCityAssetsCommand,
			ICreateControllerCommand createControllerCommand)
			: base (parameters, controllerFactory,
				showPopupCommand, cityFacadeFactory, cityAssetsLoaderFactory,
				postcardContentFactory, locker, showingBehaviorBuilder,
				openUserInventoryCommand, fillPostcardDynamicInfoCommand,
				eventStream, loadCityAssetsCommand, createControllerCommand)
		{
		}

		protected override void SetCustomOpenAnimation ()
		{
			ShowingBehavior.SetMoveRightTransition ();
		}

		protected override void SetCustomClosingAnimation (OperationResult <PostcardResult> operation)
		{
			ShowingBehavior.SetMoveLeftTransition ();
		}

		/// <summary>
		/// The base class passes these parameters to the PostcardBadgeController it builds inside
		/// the popup's badges container.
		/// </summary>
		internal override PostcardBadgeController.Parameters BuildBadgeParameters (int cityId)
		{
			return new PostcardBadgeController.Parameters (cityId, true);
		}
	}
}
