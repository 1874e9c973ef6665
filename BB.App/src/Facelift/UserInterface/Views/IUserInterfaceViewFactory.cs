/*
 * Declares async creation of each lobby view: widgets, featured boats, featured content, social
 * bubble, social connect popup and hot air balloon. Every method takes a CancellationToken and
 * returns an OperationResult; only CreateFeaturedAsync needs extra input, a FeaturedModel.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.UserInterface.HotAirBalloon.Views;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Assets;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;

namespace BB.App.Facelift.UserInterface.Views
{
    public interface IUserInterfaceViewFactory
    {
        Task<OperationResult<IUserInterfaceWidgetsView>> CreateWidgetsAsync(CancellationToken token);

        Task<OperationResult<IFeaturedBoatsView>> CreateFeaturedBoatsAsync(CancellationToken token);
        /// <summary>
        /// The result is typed only as IContentView, unlike the specific view interfaces its
        /// siblings return.
        /// </summary>
        Task<OperationResult<IContentView>> CreateFeaturedAsync(FeaturedModel model, CancellationToken token);

        Task<OperationResult<ISocialBubbleView>> CreateSocialBubbleAsync(CancellationToken token);

        Task<OperationResult<ISocialConnectPopup>> CreateSocialConnectPopupAsync(CancellationToken token);

        Task <OperationResult<IHotAirBalloonView>> CreateHotAirBalloonViewAsync(CancellationToken token);
    }
}
