/*
 * Regular, non-bonus variant of the city postcard child controller. It passes every dependency
 * unchanged to the base controller and overrides only the open and close transitions and the badge
 * parameters. When it opens, the popup slides in from the left off-screen point. When it closes,
 * it slides out towards that same left point.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.LoadAssets;
using BB.Features.Inventory;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Builders;
using BB.Features.Postcard.Common;
using BB.Features.Postcard.Views;
using BB.Features.Utils;
using Core;
using EventStream;

namespace BB.Features.Postcard
{
    public class RegularCityPostcardController : CityPostcardControllerBase
    {
        public RegularCityPostcardController(
            PostcardController.Parameters parameters,  
            IControllerFactory controllerFactory, 
            IShowPopupCommand showPopupCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            Func<int,ICityAssetsLoader> cityAssetsLoaderFactory,
            IPostcardFactory postcardContentFactory,
            ILocker locker,
            IShowingBehaviorBuilder showingBehaviorBuilder, 
            IOpenUserInventoryCommand openUserInventoryCommand,
            IFillPostcardDynamicInfoCommand fillPostcardDynamicInfoCommand,
            IEventStream eventStream, 
            ILoadCityAssetsCommand loadCityAssetsCommand, ICreateControllerCommand createControllerCommand)
            : base(parameters, controllerFactory, showPopupCommand,cityFacadeFactory,cityAssetsLoaderFactory,postcardContentFactory,locker,showingBehaviorBuilder,openUserInventoryCommand,fillPostcardDynamicInfoCommand,eventStream,loadCityAssetsCommand, createControllerCommand) { }

        /// <summary>
        /// The popup moves from the left off-screen point to the midpoint.
        /// </summary>
        protected override void SetCustomOpenAnimation()
        {
            ShowingBehavior.SetMoveLeftTransition();
        }

        /// <summary>
        /// The operation argument is not read. The rightward sideways transition is set for every
        /// outcome, so the popup leaves towards the left point.
        /// </summary>
        protected override void SetCustomClosingAnimation(OperationResult<PostcardResult> operation)
        {
            ShowingBehavior.SetMoveRightTransition();
        }
        
        /// <summary>
        /// Regular postcards pass the city id to the badge, not as a bonus one.
        /// </summary>
        internal override PostcardBadgeController.Parameters BuildBadgeParameters(int cityId)
        {
            return new PostcardBadgeController.Parameters(cityId, false);
        }
    }
}
