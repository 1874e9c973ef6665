/*
 * Shows the golden wheel's summary banner for its single won wedge and completes when the player
 * collects. OnStart lifts the banner to the top of the view context and subscribes to the collect
 * click. OnStop reverses both. Collecting plays the hide animation before completing, and no
 * rewards animation is shown.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.BlitzyFortune.Common;
using BB.Features.Rewards;
using BB.Utils;
using Core.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Controllers
{
    internal class GoldenWheelSummaryBannerController : SummaryBannerControllerBase<IGoldenWheelSummaryBannerView>
    {
        private readonly IWheelsViewFactory _wheelsViewFactory;

        public GoldenWheelSummaryBannerController(
            SummaryBannerControllerParameters parameters,
            IBlitzyFortuneCommunicationService communicationService,
            IRewardsManager rewardsManager,
            IWheelsViewFactory wheelsViewFactory
        ) : base(parameters, communicationService, rewardsManager)
        {
            _wheelsViewFactory = wheelsViewFactory;
        }

        protected override void OnInitialize()
        {
            // Single() throws unless there is exactly one won wedge, which matches the one-wheel
            // golden spin.
            BannerView = _wheelsViewFactory.CreateGoldenWheelSummaryBanner(WonWedges.Single());
        }

        protected override void OnStart()
        {
            // The returned disposable undoes the reparenting. It is kept for OnStop.
            BannerSwappedParentDisposable = AddBannerToTheTopOfViewContext(BannerView.Content);

            // Subscribed before the banner is shown so a click during the show animation is not
            // missed.
            BannerView.CollectButtonClicked += OnCollectButtonClicked;
            BannerView.ShowBanner();
        }

        protected override void OnStop()
        {
            // Unsubscribing first prevents a late click from completing a stopped controller.
            BannerView.CollectButtonClicked -= OnCollectButtonClicked;
            BannerSwappedParentDisposable.Dispose();
            Canvas.RemoveChild(BannerView.Content);
        }

        protected override void OnDispose()
        {
            BannerView.Dispose();
        }

        #region Event handlers

        /// <summary>
        /// Complete runs only after the hide animation finishes, so the parent resumes with the
        /// banner already gone.
        /// </summary>
        private async void OnCollectButtonClicked()
        {
            await BannerView.HideBannerAsync();
            
            Complete(Unit.Nothing);
        }

        #endregion

        protected override Task ShowRewardsAnimationAsync(CollectResultModel collectModel)
        {
            // Returns a finished task, so collecting moves straight on after the banner hides.
            return Task.CompletedTask;
        }
    }
}
