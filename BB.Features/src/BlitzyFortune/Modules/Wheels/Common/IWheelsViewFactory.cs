/*
 * Builds the views for each wheel flow: regular outer wheels with elite unlock and spin button
 * state, final milestone wheels and a golden wheel, each with a summary banner built from won
 * wedges. The golden wheel's purchase button is the only build here that is asynchronous and
 * cancellable, and it returns an OperationResult.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Assets;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal interface IWheelsViewFactory
    {
        /// <summary>
        /// The two flags set the elite unlock state and whether the spin button starts active when
        /// the view is built.
        /// </summary>
        IRegularOuterWheelView CreateRegularWheels(
            WheelsModel wheels,
            bool eliteUnlocked,
            bool spinButtonActive);

        IFinalMilestoneOuterWheelView CreateFinalMilestoneWheels(
            WheelsModel wheels);

        IRegularSummaryBannerView CreateRegularSummaryBanner(
            WonWedgeModel[] wonWedges,
            bool eliteUnlocked);

        IFinalMilestoneSummaryBannerView CreateFinalMilestoneSummaryBanner(
            WonWedgeModel[] wonWedges);

        IGoldenWheelView CreateGoldenWheel(
            WheelModel wheel);

        /// <summary>
        /// The IContentView it yields is the type IGoldenWheelView.SetPurchaseButton takes; callers
        /// need to check the OperationResult before using it.
        /// </summary>
        Task<OperationResult<IContentView>> CreatePurchaseButtonAsync(
            RenderingModel model,
            ControllerBase controller,
            CancellationToken token);

        /// <summary>
        /// Takes a single won wedge, while the regular and final milestone banners take arrays.
        /// </summary>
        IGoldenWheelSummaryBannerView CreateGoldenWheelSummaryBanner(
            WonWedgeModel wonWedge);
    }
}
