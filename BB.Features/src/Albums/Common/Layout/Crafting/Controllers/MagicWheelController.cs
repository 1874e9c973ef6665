/*
 * Runs a reward wheel in an album's crafting layout. On initialize it builds one reward view per
 * sector from the initial reward DTOs. On start it attaches those views to the wheel's sector
 * views and shows a random sector. A MagicWheelSpinEvent starts the async spin flow: request the
 * spin while the wheel appears, find the sector matching the server's crafting reward, spin to it,
 * wait for the collect click, play the reward animations and hand reward ids to the rewards
 * handler, then swap in the next sector rewards if the response has any. Each handled outcome
 * resets the view and bubbles a MagicWheelSpinResultEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Execution;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Crafting.Views;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Rewards.Views.RewardContainer;
using BB.Features.VisitAnimator;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Joker;
using BB.Features.Joker.Views.Reward;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Utils;
using Core.Utils;
using Core;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
	internal class MagicWheelController : ControllerBase
    {
		/// <summary>
		/// Inputs from the creator: the wheel view and the initial rewards, one per sector in
		/// order; Rewards.Length also sizes the entity list.
		/// </summary>
		public class Parameters
	    {
		    public readonly IMagicWheelView View;
		    public readonly RewardDto[] Rewards;

		    public Parameters(IMagicWheelView view, RewardDto[] rewards)
		    {
			    View = view;
			    Rewards = rewards;
		    }
	    }

		/// <summary>
		/// Links a sector position to the reward view made for it and the model it was converted
		/// from; the controller disposes View.
		/// </summary>
		private sealed class SectorRewardEntity
		{
			public readonly int SectorIndex;
			public readonly IContentView View;
			public readonly RewardModel Model;

			public SectorRewardEntity(int sectorIndex, IContentView view, RewardModel model)
			{
				SectorIndex = sectorIndex;
				View = view;
				Model = model;
			}
		}

        private readonly Parameters _parameters;
        private readonly AlbumSession _albumSession;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IStickerContainerTemplateViewFactory _stickerViewFactory;
        private readonly IRewardContainerViewFactory _rewardContainerViewFactory;
        private readonly IAlbumApi _albumApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly IVisitAnimator<IPowerUpsWidgetView> _powerUpsVisitAnimator;
        private readonly IJokerRewardViewFactory _jokerRewardViewFactory;

        /// <summary>
        /// Current sector rewards, created in sector order so list position equals SectorIndex;
        /// filled in OnInitialize and replaced after a spin that returns new wheel rewards.
        /// </summary>
        private readonly List<SectorRewardEntity> _sectorRewardEntities;

	    public MagicWheelController(
		    Parameters parameters,
		    AlbumSession albumSession,
		    IRewardViewFactory rewardViewFactory,
            IStickerContainerTemplateViewFactory stickerViewFactory,
            IRewardContainerViewFactory rewardContainerViewFactory,
            IAlbumApi albumApi,
		    Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IRewardsManager rewardsManager,
            IRewardsHandler rewardsHandler,
            IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator,
			IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
			IVisitAnimator<IPowerUpsWidgetView> powerUpsVisitAnimator,
            IJokerRewardViewFactory jokerRewardViewFactory)
		{
			_parameters = parameters;
			_albumSession = albumSession;
            _rewardViewFactory = rewardViewFactory;
			_stickerViewFactory = stickerViewFactory;
			_rewardContainerViewFactory = rewardContainerViewFactory;
			_albumApi = albumApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _rewardsManager = rewardsManager;
		    _rewardsHandler = rewardsHandler;
		    _coinsVisitAnimator = coinsVisitAnimator;
		    _creditsVisitAnimator = creditsVisitAnimator;
		    _powerUpsVisitAnimator = powerUpsVisitAnimator;
            _jokerRewardViewFactory = jokerRewardViewFactory;

			_sectorRewardEntities = new List<SectorRewardEntity>(_parameters.Rewards.Length);
	    }

		protected override void OnInitialize()
		{
			// Uses DisposeToken, so disposing the controller during creation stops the loop and
			// disposes the views already made.
			var rewardList = CreateSectorRewards(_parameters.Rewards, DisposeToken);
			_sectorRewardEntities.AddRange(rewardList);
		}

	    protected override void OnStart()
	    {
            // Relies on OnInitialize having filled the entity list; the views are attached to
            // sectors only here.
            PopulateSectorRewards(_sectorRewardEntities);
		    _parameters.View.SetRandomSector();
	    }

	    protected override void OnStop()
	    {
		    // Rewards held under the AlbumCrafting event are claimed before the sector views are
		    // cleared.
		    _rewardsManager.ClaimAll(RewardEvent.AlbumCrafting);
            // Only detaches the views; they stay in the list, so a later OnStart can attach them
            // again and OnDispose still disposes them.
            RemoveSectorRewards();
        }

        protected override void OnDispose()
        {
            DisposeSectorRewards();
        }

	    #region IEventHandler

	    protected override bool HandleEvent(IEvent e)
	    {
		    var spinEvent = e as MagicWheelSpinEvent;
		    if (spinEvent != null)
		    {
			    // The spin runs as an async event through HandleMagicWheelSpinAsync; returning
			    // true keeps the event from reaching the base handler.
			    HandleAsyncEvent(spinEvent, HandleMagicWheelSpinAsync);
			    return true;
		    }

		    return base.HandleEvent(e);
	    }

	    #endregion

	    private void DisposeSectorRewards()
	    {
		    foreach (var entity in _sectorRewardEntities) entity.View.Dispose();
        }

        private void RemoveSectorRewards()
        {
            foreach (var sectorView in _parameters.View.Sectors)
            {
                sectorView.RemoveReward();
            }
        }

	    /// <summary>
	    /// Attaches each view to the sector at its SectorIndex using the setter for its reward
	    /// type, and shows an amount only for types other than stickers and jokers. Example: a
	    /// Coins model with Amount 250 goes through SetIconReward, and the sector shows 250.
	    /// </summary>
	    private void PopulateSectorRewards(IReadOnlyList<SectorRewardEntity> sectorRewardEntities)
	    {
		    foreach (var entity in sectorRewardEntities)
		    {
		    	var model = entity.Model;
		    	var rewardView = entity.View;
		    	var sectorView = _parameters.View.Sectors[entity.SectorIndex];

		    	switch (model.Type)
		    	{
		    		case RewardType.AlbumSticker:
		    			// The cast holds because CreateSectorRewards builds AlbumSticker views
		    			// with the sticker container factory.
		    			sectorView.SetStickerReward((IStickerContainerTemplateView)rewardView);
		    			break;
		    		case RewardType.RewardContainer:
		    			sectorView.SetChestReward(rewardView);
		    			break;
                    case RewardType.AlbumJoker:
                        sectorView.SetJokerReward(rewardView);
                        break;
                    default:
		    			sectorView.SetIconReward(rewardView);
		    			break;
		    	}

                bool isAmountVisible = model.Type != RewardType.AlbumSticker && model.Type != RewardType.AlbumJoker;
                sectorView.AmountVisible = isAmountVisible;
                if (isAmountVisible)
                {
                    sectorView.Amount = (int)model.Amount;
                }
			}
	    }

	    private async Task HandleMagicWheelSpinAsync(MagicWheelSpinEvent spinEvent)
	    {
            // StopToken rather than DisposeToken, so stopping the controller cancels the whole
            // spin flow.
            var token = StopToken;
            var view = _parameters.View;

            // Started before any await so the network request and the wheel's appear animation run
            // in parallel.
            var spinWheelTask = GetSpinWheelAsync(_albumSession.AlbumId, spinEvent.Key, spinEvent.Stickers, token);

		    await Task.WhenAll(
			    spinWheelTask,
				view.AppearAsync()).WithFastCancellation(token);

		    // The task has already finished in WhenAll; awaiting it again only reads the result.
		    var spinWheelResult = await spinWheelTask;
		    // A cancelled spin request is reported as BadResponse with a null response, since
		    // there is no response to pass on.
		    if (spinWheelResult.IsCancelled)
		    {
		    	DispatchSpinResultEvent(MagicWheelSpinResult.BadResponse, null);
				return;
		    }

		    var spinWheelResponse = spinWheelResult.Result;
		    if (!spinWheelResponse.IsRewardsAvailable())
		    {
		    	DispatchSpinResultEvent(MagicWheelSpinResult.MalformedData, spinWheelResponse);
		    	return;
		    }

		    // The landing sector comes from the first reward tied to AlbumCrafting; its
		    // options.sector is a sector value, not a position in the rewards array.
		    var sectorReward = spinWheelResponse.rewards?.FirstOrDefault(r => r.event_id == RewardEvent.AlbumCrafting);
		    if (sectorReward?.options == null)
		    {
		    	DispatchSpinResultEvent(MagicWheelSpinResult.MalformedData, spinWheelResponse);
		    	return;
		    }

		    // Matching goes by each model's Options.Sector. Example: if the server returns sector
		    // 3 and the entity at index 5 has Options.Sector 3, the wheel spins to index 5.
		    var sectorRewardEntity = _sectorRewardEntities.FirstOrDefault(vm => vm.Model.Options.Sector == sectorReward.options.sector);
		    if (sectorRewardEntity == null)
			{
				DispatchSpinResultEvent(MagicWheelSpinResult.MalformedData, spinWheelResponse);
				return;
			}

		    await view.SpinAsync(sectorRewardEntity.SectorIndex).WithFastCancellation(token);

		    // Turns the next CollectClicked into a task; together with the highlight, the flow
		    // continues only after both the click and the highlight animation finish.
		    var collectButtonClickedTask = TaskUtils.FromEvent(
			    action => { view.CollectClicked += action; },
			    action => { view.CollectClicked -= action; },
			    token);

		    await Task.WhenAll(
			    collectButtonClickedTask,
			    view.HighlightSectorAsync()).WithFastCancellation(token);

		    // Rewards are granted only after the collect click.
		    await HandleRewardsAsync(spinWheelResponse, view, sectorRewardEntity, token);

		    // New sector views are built on a background thread while the wheel disappears;
		    // without wheel rewards a result-less OperationResult is used.
		    var createViewModelsTask = spinWheelResponse.HasWheelRewards()
		    	? AsyncOps.TryOnBackgroundThread(() => CreateSectorRewards(spinWheelResponse.wheel.rewards, token), token)
		    	: Task.FromResult(new OperationResult<List<SectorRewardEntity>>());

		    await Task.WhenAll(createViewModelsTask, view.DisappearAsync()).WithFastCancellation(token);

			var createViewModelsResult = await createViewModelsTask;
		    // Old views are detached and disposed before the list is replaced, so no old view
		    // stays attached to a sector or undisposed.
		    if (createViewModelsResult.IsCompleted)
		    {
				var newSectorRewardEntities = createViewModelsResult.Result;
                RemoveSectorRewards();
                DisposeSectorRewards();
				_sectorRewardEntities.Clear();
				_sectorRewardEntities.AddRange(newSectorRewardEntities);
                PopulateSectorRewards(_sectorRewardEntities);
		    }

		    DispatchSpinResultEvent(MagicWheelSpinResult.Completed, spinWheelResponse);
	    }

	    /// <summary>
	    /// Each handled outcome of the spin flow passes through here, so the view returns to its
	    /// default state before the result bubbles up to parent controllers.
	    /// </summary>
	    private void DispatchSpinResultEvent(MagicWheelSpinResult result, SpinWheelResponse response)
	    {
		    _parameters.View.SetDefaultState();
		    DispatchBubblingEvent(new MagicWheelSpinResultEvent(result, response));
	    }

        /// <summary>
        /// Collects every reward id in the response. For coins, credits or power-ups it registers a
        /// fly-to-widget animation on the matching top-panel animator; other types get a completed
        /// task and a null registration. It then plays the sector's reward animation while hiding
        /// the collect button, and waits for the widget animation and the rewards handler together.
        /// </summary>
        private async Task HandleRewardsAsync(SpinWheelResponse response, IMagicWheelView view, SectorRewardEntity entity, CancellationToken token)
	    {
		    var rewardIds = response.rewards.Select(r => r.Id).ToArray();

		    var sectorRewardModel = entity.Model;

	        Task animation;
            IDisposable animationRegistration;

            switch (sectorRewardModel.Type)
            {
                case RewardType.Coins:
                    animationRegistration = await _coinsVisitAnimator.RegisterAnimationAsync(widget => PlayAnimationAsync(view, widget, sectorRewardModel, token));
                    animation = _coinsVisitAnimator.Result;
                    break;
                case RewardType.Credits:
                    animationRegistration = await _creditsVisitAnimator.RegisterAnimationAsync(widget => PlayAnimationAsync(view, widget, sectorRewardModel, token));
                    animation = _creditsVisitAnimator.Result;
                    break;
                case RewardType.Powerups:
                    animationRegistration = await _powerUpsVisitAnimator.RegisterAnimationAsync(widget => PlayAnimationAsync(view, widget, sectorRewardModel, token));
                    animation = _powerUpsVisitAnimator.Result;
                    break;
                default:
                    animationRegistration = Disposable.NullDisposable;
                    animation = Task.CompletedTask;
                    break;
            }

            var sectorView = view.Sectors[entity.SectorIndex];

            // The registration is released only after the widget animation and the rewards handler
            // finish; NullDisposable keeps this using valid for types without an animator.
            using (animationRegistration)
            {
                // Chest, sticker and joker rewards call MysteryFadeOut before the sector animates;
                // icon-type rewards do not.
                if(sectorRewardModel.Type == RewardType.RewardContainer || sectorRewardModel.Type == RewardType.AlbumSticker || sectorRewardModel.Type == RewardType.AlbumJoker)
                {
                    view.MysteryFadeOut();
                }

                await Task.WhenAll(
                    sectorView.AnimateRewardAsync(token),
                    view.HideCollectButtonAsync()).WithFastCancellation(token);
            
                // The rewards handler gets its own child view context, disposed once it and the
                // widget animation have finished.
                using (var childViewContext = ViewContext.CreateChild())
                {
                    await Task.WhenAll(
                        animation,
                        _rewardsHandler.HandleAsync(this, rewardIds, null, childViewContext)).WithFastCancellation(token);
                }
            }
        }

        /// <summary>
        /// Called by a visit animator with the target widget. It creates a fresh reward view for
        /// the model, moves it from the wheel to the widget, then disposes it. On cancellation a
        /// view that was still created is disposed without being moved.
        /// </summary>
        private async Task PlayAnimationAsync(IMagicWheelView view, IWidgetView widget, RewardModel rewardModel, CancellationToken token)
        {
            var result = await _rewardViewFactory.CreateAsync(rewardModel, token);
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            using (var rewardView = result.Result)
            {
	            await view.MoveRewardAsync(rewardView, widget, token);
            }
        }

        private async Task<OperationResult<SpinWheelResponse>> GetSpinWheelAsync(int albumId, string key, IReadOnlyList<AlbumSticker> stickers, CancellationToken token)
        {
	        // The child context hosts the connection-lost and error popups the network strategy
	        // may show, and it is disposed when the request ends.
	        using (var viewContext = ViewContext.CreateChild())
	        {
		        var networkStrategy = 
			        _networkExecutionStrategyBuilderFactory()
				        .ShowConnectionLostPopupIfNoInternet(viewContext, token)
				        .ShowErrorPopupIfRecoverableException(Errors.AlbumGetDataError, viewContext, token)
				        .Build<SpinWheelResponse>();

		        // Copied once outside the lambda, so each call the strategy makes reuses the same
		        // array.
		        var stickersArray = stickers.ToArray();
				var spinWheelResult = await networkStrategy.ExecuteAsync(() => _albumApi.SpinWheelAsync(key, albumId, stickersArray), token);
				if (spinWheelResult.IsCompleted)
				{
					return new OperationResult<SpinWheelResponse>(spinWheelResult.Result); 
				}
				
				return new OperationResult<SpinWheelResponse>();
			}
        }

        /// <summary>
        /// Converts each DTO to a model and builds its view with the factory for that type;
        /// rewards[i] becomes sector i. If the token is cancelled mid-way, the views made so far
        /// are disposed and an empty list is returned. Also called on a background thread after a
        /// spin.
        /// </summary>
        private List<SectorRewardEntity> CreateSectorRewards(RewardDto[] rewards, CancellationToken token)
        {
	        var rewardList = new List<SectorRewardEntity>(rewards.Length);

	        for (var i = 0; i < rewards.Length; i++)
	        {
		        if (token.IsCancellationRequested)
		        {
					foreach (var created in rewardList) created.View.Dispose();
					rewardList.Clear();
					break;
		        }

		        var rewardModel = RewardDataConverter.ToModel(rewards[i]);
		        var sectorView = _parameters.View.Sectors[i];

		        IContentView rewardView;
		        switch (rewardModel.Type)
		        {
			        case RewardType.AlbumSticker:
				        rewardView = _stickerViewFactory.Create(rewardModel, StickerViewPredefinedParameters.MagicWheelReward);
				        break;
			        case RewardType.RewardContainer:
				        var options = RewardContainerOptions.CreateFromReward(rewardModel);
				        rewardView =  _rewardContainerViewFactory.CreateRewardContainer(options, RewardDestination.MagicWheel, Size.Empty);
				        break;
                    case RewardType.AlbumJoker:
                        // The joker view is built from the album id and the sector's icon
                        // container size, not from the reward model.
                        rewardView = _jokerRewardViewFactory.Create(_albumSession.AlbumId, JokerFeatureType.Album, sectorView.GetIconContainerSize(), RewardDestination.MagicWheel);
                        break;
			        default:
				        rewardView =  _rewardViewFactory.Create(rewardModel);
				        break;
		        }
		        
		        var entity = new SectorRewardEntity(i, rewardView, rewardModel);
		        rewardList.Add(entity);
	        }

	        return rewardList;
        }
    }
}
