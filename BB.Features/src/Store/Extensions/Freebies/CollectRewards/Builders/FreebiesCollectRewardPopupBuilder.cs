/*
 * Builds the freebies collect-reward popup as a chain of async load steps run by one Flow. The
 * constructor queues popup creation first, and AddRewardBox and AddVipAnimation queue later steps
 * that load views and place them into that popup. BuildAsync links the caller's token to a private
 * stop source and runs the flow. A step that sees cancellation or a failed download cancels the
 * stop source itself. BuildAsync then disposes any half-built popup and returns an empty result,
 * and because it disposes the stop source when it finishes, each builder builds once.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Common;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using BB.UnitOfWork;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Builders
{
    internal sealed class FreebiesCollectRewardPopupBuilder : IFreebiesCollectRewardPopupBuilder
    {
        private readonly string _freebieSkin;
        private readonly IFreebiesViewFactory _freebiesViewFactory;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IFreebiesPathResolver _freebiesPathResolver;
        private readonly RewardModel _rewardModel;
        private readonly Flow _flow;
        /// <summary>
        /// Shared by all steps: cancelling it, from the caller or from a failed step, stops the
        /// build.
        /// </summary>
        private readonly CancellationTokenSource _stopTokenSource;
        private readonly CancellationToken _stopToken;

        private IFreebiesCollectRewardAnimationPopup _popup;
        /// <summary>
        /// Set by AddRewardBox but read only when the flow runs, so the box must be added before
        /// BuildAsync or the fireworks download is skipped.
        /// </summary>
        private bool _showRewardBoxParticles;

        public FreebiesCollectRewardPopupBuilder(
            string freebieSkin,
            IFreebiesViewFactory freebiesViewFactory,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IFreebiesPathResolver freebiesPathResolver,
            RewardModel rewardModel)
        {
            _freebieSkin = freebieSkin;
            _freebiesViewFactory = freebiesViewFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _freebiesPathResolver = freebiesPathResolver;
            _rewardModel = rewardModel;

            _stopTokenSource = new CancellationTokenSource();
            _stopToken = _stopTokenSource.Token;

            // Popup creation is queued first because every later step writes into _popup.
            _flow = new Flow(_stopToken, "popupBuildingFlow")
                .WithTask(LoadAndSetPopupAsync);
        }

        public async Task<IOperationResult<IFreebiesCollectRewardAnimationPopup>> BuildAsync(CancellationToken token)
        {
            using (_stopTokenSource)
            using (token.Register(_stopTokenSource.Cancel))
            {
                await _flow.Run();
                // The stop token is checked, not the flow result, because steps signal failure by
                // cancelling the source and not by throwing.
                if (_stopToken.IsCancellationRequested)
                {
                    _popup.DisposeIfNotNull();
                    return new OperationResult<IFreebiesCollectRewardAnimationPopup>();
                }

                return new OperationResult<IFreebiesCollectRewardAnimationPopup>(_popup);
            }
        }

        public IFreebiesCollectRewardPopupBuilder AddRewardBox(RewardModel rewardModel,
            ContainerNode boxPlaceholder,
            bool isVipBox)
        {
            // The flag picks the box step and also turns on the fireworks download. A second call
            // queues a second box step, and the last call's flag wins.
            _showRewardBoxParticles = isVipBox;
            if (_showRewardBoxParticles)
            {
                _flow
                    .WithTask(() => LoadAndSetVipRewardBoxAsync(boxPlaceholder));
            }
            else
            {
                _flow
                    .WithTask(() => LoadAndSetRewardBoxAsync(boxPlaceholder));
            }

            return this;
        }

        public IFreebiesCollectRewardPopupBuilder AddVipAnimation()
        {
            _flow.WithTask(LoadAndSetVipAnimationAsync);
            
            return this;
        }

        public void Dispose()
        {
            _stopTokenSource.Dispose();
        }
        
        private async Task LoadAndSetPopupAsync()
        {
            if ((await PreloadCreditAnimationViewsAsync()).IsCancelled)
            {
                _stopTokenSource.Cancel();
                return;
            }

            var popup = await _freebiesViewFactory.CreateFreebiesCollectRewardAnimationPopupAsync(_freebieSkin,
                _rewardModel,
                _stopToken);
            if (popup.IsCancelled)
            {
                _stopTokenSource.Cancel();
                return;
            }

            _popup = popup.Result;
        }

        private async Task LoadAndSetRewardBoxAsync(ContainerNode boxPlaceholder)
        {
            var creationResult = await _freebiesViewFactory.CreateRewardBoxViewAsync(_freebieSkin,
                _rewardModel,
                _stopToken);
            if (creationResult.IsCancelled)
            {
                _stopTokenSource.Cancel();
                return;
            }
            var boxView = creationResult.Result;

            // Depends on _popup from the first step; if that step cancelled, the build is already
            // stopping.
            _popup.SetBoxAnimationView(boxView, boxPlaceholder);
        }
        
        private async Task LoadAndSetVipRewardBoxAsync(ContainerNode boxPlaceholder)
        {
            // Box and particle views are requested as one unit, and a cancelled combined result
            // stops the build.
            var creationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _freebiesViewFactory.CreateRewardBoxViewAsync(_freebieSkin, _rewardModel, _stopToken),
                () => _freebiesViewFactory.CreateVipRewardBoxParticlesViewAsync(_stopToken),
                _stopToken);

            if (creationResult.IsCancelled)
            {
                _stopTokenSource.Cancel();
                return;
            }
            (IFreebiesRewardBoxAnimationView boxView, IFreebiesRewardBoxParticlesView particleView) = creationResult.Result;

            // Particles are attached to the box before the box goes into the popup.
            boxView.AddParticles(particleView);

            _popup.SetBoxAnimationView(boxView, boxPlaceholder);
        }
        
        private async Task LoadAndSetVipAnimationAsync()
        {
            // Icon and overlay are created together, so the popup gets both or neither.
            var creationResult = await TransactionsFacade
                .CreateAllOrDisposeAsync(
                    () => _freebiesViewFactory.CreateVipIconViewAsync(_freebieSkin, _stopToken),
                    () => _freebiesViewFactory.CreateVipIconOverlayViewAsync(_freebieSkin, _stopToken),
                    _stopToken);

            if (creationResult.IsCancelled)
            {
                _stopTokenSource.Cancel();
                return;
            }
            (IFreebiesVipIconView iconView, IFreebiesVipIconOverlayView iconOverlayView) = creationResult.Result;

            _popup.SetVipIconAnimationViews(iconView, iconOverlayView);
        }

        /// <summary>
        /// A failed download returns Cancelled just as a cancellation does, so LoadAndSetPopupAsync
        /// stops the whole build. A VIP box downloads the fireworks particles first and then the
        /// skin's animation; a normal box downloads only the skin's animation.
        /// </summary>
        private async Task<IOperationResult> PreloadCreditAnimationViewsAsync()
        {
            bool isDownloaded;

            if (_showRewardBoxParticles)
            {
                isDownloaded = await _downloadRemoteResourceCommand.DownloadAsync(
                    "dynamic/features/store/freebies/fireworks_particles",
                    DownloadSettings.Default,
                    _stopToken);

                // The token is checked before the download result so that a cancelled download is
                // reported as cancelled.
                if (_stopToken.IsCancellationRequested)
                {
                    return OperationResult.Cancelled;
                }

                if (!isDownloaded)
                {
                    return OperationResult.Cancelled;
                }
            }

            var path = _freebiesPathResolver.GetFreebiesCollectRewardAnimationPath(_freebieSkin);
            isDownloaded = await _downloadRemoteResourceCommand.DownloadAsync(path, DownloadSettings.Default, _stopToken);

            if (_stopToken.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            if (!isDownloaded)
            {
                return OperationResult.Cancelled;
            }

            return OperationResult.Completed;
        }
    }
}
