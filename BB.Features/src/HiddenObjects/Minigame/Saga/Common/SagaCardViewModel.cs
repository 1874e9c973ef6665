/*
 * Holds one level card's display data and is the channel through which game logic asks that card's
 * view to act. Each Request method wraps its arguments in an execution request, queues it in the
 * private manager and returns a task that finishes once the view side completes the request or the
 * token ends the wait. Queuing raises AnimationRequested with this card, so a listener can read
 * Requests and handle what is pending. Status changes only through UpdateData or when a status
 * request completes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    internal class SagaCardViewModel
    {
        public int    ThemeId      { get; private set; }
        public int    Number       { get; private set; }
        public string Title        { get; private set; }
        public int    ItemCount    { get; private set; }
        public int    Price        { get; private set; }
        public bool   IsSale       { get; private set; }
        public int    Difficulty   { get; private set; }
        public bool   IsExclusive  { get; private set; }
        public IReadOnlyList<RewardModel> RewardViews  { get; private set; }

        /// <summary>
        /// Set by UpdateData, or by the completion callback of a next-status request.
        /// </summary>
        public LevelStatus Status { get; private set; }
        public IReadOnlyList<ExecutionRequestBase> Requests
        {
            get { return _executionRequestsManager.Requests; }
        }

        public event Action<SagaCardViewModel> Clicked = delegate { }; 
        public event Action<SagaCardViewModel> AnimationRequested = delegate { }; 

        public const int SetupViewTag = 0;
        public const int AnimationRequestTag = 1;

        public SagaCardViewModel(LevelCardModel levelCardModel)
        {
            UpdateData(levelCardModel);
            // Passing this card lets a single listener serve every card.
            _executionRequestsManager.Requested += () =>
            {
                AnimationRequested(this);
            };
        }

        /// <summary>
        /// Overwrites every field, Status included.
        /// </summary>
        public void UpdateData(LevelCardModel levelCardModel)
        {
            ThemeId      = levelCardModel.ThemeId;
            Number       = levelCardModel.Number;
            Title        = levelCardModel.Title;
            ItemCount    = levelCardModel.ItemCount;
            Price        = levelCardModel.Price;
            IsSale       = levelCardModel.IsSale;
            Difficulty   = levelCardModel.Difficulty;
            IsExclusive  = levelCardModel.IsExclusive;
            RewardViews  = levelCardModel.RewardViews;
            Status       = levelCardModel.Status;
        }

        /// <summary>
        /// Example: with Status Locked the request gets PendingStatus Active, and when the view
        /// completes it the callback sets Status to Active. Completed or any other status returns
        /// an already finished task and creates no request.
        /// </summary>
        public Task RequestNextStatusAsync(CancellationToken token)
        {
            LevelStatus? pendingStatus = null;
            switch (Status)
            {
                case LevelStatus.Locked :
                    pendingStatus = LevelStatus.Active;
                    break;
                case LevelStatus.Active :
                    pendingStatus = LevelStatus.Completed;
                    break;
            }

            if (!pendingStatus.HasValue)
            {
                return Task.CompletedTask;
            }
            
            // The callback captures pendingStatus, and two calls made before completion both read
            // the old Status and request the same target.
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsChangeLevelStatusRequest(pendingStatus.Value, () =>
            {
                Status = pendingStatus.Value;
            }), token);
        }

        public Task RequestShowLevelAnimationAsync(bool isLevelEntering, CancellationToken token)
        {
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsShowLevelAnimationRequest(isLevelEntering), token);

        }
        
        public Task RequestShowNoBalanceTooltipAsync(CancellationToken token)
        {
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsShowNoBalanceTooltipRequest(), token);
        }
        
        public Task RequestUpdateViewAsync(LevelCardModel newCardDataModel, CancellationToken token)
        {
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsUpdateViewRequest(this, newCardDataModel), token);
        }

        public Task RequestPriceBlinkAsync(CancellationToken token)
        {
            // Passes IsSale as it is at the moment of the call.
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsPriceBlinkRequest(IsSale), token);
        }

        /// <summary>
        /// The task's result is the view supplied by whoever completes the request.
        /// </summary>
        public Task<IHiddenObjectsCardView> RequestCardViewAsync(CancellationToken token)
        {
            return _executionRequestsManager.AwaitExecutionAsync(new HiddenObjectsGetViewRequest(), token);
        }
        
        public void DoClick()
        {
            // Clicks on cards that are not Active are ignored.
            if (Status == LevelStatus.Active)
            {
                Clicked(this);
            }
        }
        private readonly ExecutionRequestsManager _executionRequestsManager = new ExecutionRequestsManager();
    }
}
