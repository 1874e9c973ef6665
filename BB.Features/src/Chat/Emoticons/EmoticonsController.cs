/*
 * Drives the chat emoticon panel. On initialize it creates the panel view, builds one view model
 * per non-system smiley with the state the facade computes, and hands them to the view. Start adds
 * the panel to the canvas and subscribes to clicks, buy requests and emoticon-added notifications;
 * Stop removes the panel and drops those subscriptions, and Dispose releases the view. A click
 * bubbles an AddEmoticonEvent with the smiley code. A buy either runs the out-of-credits flow or
 * calls the purchase API behind a loading indicator and then claims purchase rewards. A granted
 * emoticon has its state recomputed so its button redraws.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chat.Communication;
using BB.Features.Chat.Dto;
using BB.Features.Chat.Emoticons.Views;
using BB.Features.Chat.Events;
using BB.Features.Chat.Models;
using BB.Features.Chat.Views;
using BB.Features.Communication;
using BB.Features.Credits.OutOfCredits;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Store.Impression;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Features.Chat.Emoticons
{
    internal class EmoticonsController : ControllerBase
    {
        /// <summary>
        /// Caller-supplied settings; only the chat sounds, which are forwarded to the panel view.
        /// </summary>
        internal class Parameters
        {
            public readonly IChatSounds Sounds;


            public Parameters(IChatSounds sounds)
            {
                Sounds = sounds;
            }
        }
        
        
        private readonly Parameters _parameters;
        private readonly IChatViewsFactory _viewsFactory;
        private readonly IEmoticonsFacade _emoticonsFacade;
        private readonly IEmoticonsRepository _emoticonsRepository;
        private readonly IChatApi _chatApi;
        private readonly IHandleOutOfCreditsCommand _handleOutOfCreditsCommand;
        private readonly GameSession _gameSession;
        private readonly IRewardsManager _rewardsManager;
        /// <summary>
        /// Invoked in each OnStart to get a fresh builder for the purchase execution strategy.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IEmoticonsEventProducer _emoticonsEventProducer;

        private IEmoticonsPanelView _emoticonsPanelView;
        private IExecutionStrategy<PurchaseSmileyResponse> _buyExecutionStrategy;
        /// <summary>
        /// Built once in OnInitialize and kept for the controller's lifetime; OnEmoticonAdded
        /// searches it by id.
        /// </summary>
        private EmoticonViewModel[] _emoticons;


        // @formatter:off
        public EmoticonsController(Parameters parameters, IChatViewsFactory viewsFactory, IEmoticonsFacade emoticonsFacade, IEmoticonsRepository emoticonsRepository,
                                   IChatApi chatApi, IHandleOutOfCreditsCommand handleOutOfCreditsCommand, GameSession gameSession, IRewardsManager rewardsManager,
                                   Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, IEmoticonsEventProducer emoticonsEventProducer)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _emoticonsFacade = emoticonsFacade;
            _emoticonsRepository = emoticonsRepository;
            _chatApi = chatApi;
            _handleOutOfCreditsCommand = handleOutOfCreditsCommand;
            _gameSession = gameSession;
            _rewardsManager = rewardsManager;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _emoticonsEventProducer = emoticonsEventProducer;
        }
        // @formatter:on


        protected override void OnInitialize()
        {
            _emoticonsPanelView = _viewsFactory.CreateEmoticonsPanelView();
            // System smileys are filtered out, so neither the panel nor OnEmoticonAdded ever sees
            // them; each remaining one starts with the state CanUseSmiley reports at this moment.
            _emoticons = _emoticonsRepository.List()
                                             .Where(s => !s.IsSystem)
                                             .Select(s => new EmoticonViewModel(s, _emoticonsFacade.CanUseSmiley(s))).ToArray();
            _emoticonsPanelView.WithEmoticons(_emoticons)
                               .WithSounds(_parameters.Sounds);
        }


        /// <summary>
        /// The purchase strategy is built here with the current ViewContext and StopToken, which
        /// its connection-lost and error popups are given, so it exists only after the controller
        /// has started.
        /// </summary>
        protected override void OnStart()
        {
            // @formatter:off
            _buyExecutionStrategy = _executionStrategyBuilderFactory()
                       .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                       .ShowErrorPopupIfRecoverableException(17000, ViewContext, StopToken)
                       .Build<PurchaseSmileyResponse>();
            // @formatter:on

            Canvas.AddChild(_emoticonsPanelView);
            _emoticonsPanelView.EmoticonClicked += OnEmoticonClicked;
            _emoticonsPanelView.BuyEmoticon += OnBuyEmoticon;

            _emoticonsEventProducer.Added += OnEmoticonAdded;
        }


        /// <summary>
        /// Mirrors OnStart, so a restarted controller neither adds the panel twice nor gets
        /// duplicate handler calls.
        /// </summary>
        protected override void OnStop()
        {
            Canvas.RemoveChild(_emoticonsPanelView);
            _emoticonsPanelView.EmoticonClicked -= OnEmoticonClicked;
            _emoticonsPanelView.BuyEmoticon -= OnBuyEmoticon;

            _emoticonsEventProducer.Added -= OnEmoticonAdded;
        }


        protected override void OnDispose()
        {
            _emoticonsPanelView.DisposeIfNotNull();
        }


        /// <summary>
        /// Unknown ids and system smiley ids find no view model and are ignored. For a match the
        /// state is recomputed instead of being forced to Available, because CanUseSmiley checks
        /// the level before ownership and a granted smiley can still come out LevelLocked.
        /// </summary>
        private void OnEmoticonAdded(int id)
        {
            var emoticonViewModel = _emoticons.FirstOrDefault(x => x.Id == id);
            if (emoticonViewModel != null)
            {
                emoticonViewModel.State = _emoticonsFacade.CanUseSmiley(emoticonViewModel.Model);
            }
        }
        
        
        /// <summary>
        /// AddEmoticonEvent wraps the code in square brackets before the event bubbles up to parent
        /// controllers.
        /// </summary>
        private void OnEmoticonClicked(EmoticonViewModel emoticonViewModel)
        {
            DispatchBubblingEvent(new AddEmoticonEvent(emoticonViewModel.Code));
        }


        /// <summary>
        /// Credits are checked locally first. With 50 credits and a price of 100 the out-of-credits
        /// command runs and no request is sent; with 100 credits and a price of 100 the purchase
        /// goes ahead.
        /// </summary>
        private async void OnBuyEmoticon(EmoticonViewModel emoticonViewModel)
        {
            if (_gameSession.UserInventory.Credits < emoticonViewModel.Price)
            {
                // @formatter:off 
                await _handleOutOfCreditsCommand.ExecuteAsync(this, 
                                                              OutOfCreditsParams.EmoticonsPurchase(),
                                                              StoreOpeningContext.CreateWithoutContext(StoreSourceType.ChatBuyEmotionsClicked));
                // @formatter:on
                return;
            }

            // The using block dispatches StartChatLoadingEvent now and StopChatLoadingEvent when
            // the block exits, whether the awaited request completes or throws.
            using (StartLoading())
            {
                var result = await _buyExecutionStrategy.ExecuteAsync(() => _chatApi.PurchaseSmileyAsync(emoticonViewModel.Id), StopToken);
                // Rewards are claimed only for a completed result, and both credit and smiley
                // purchase rewards are claimed.
                if (result.IsCompleted)
                {
                    _rewardsManager.ClaimAll(RewardEvent.Purchase, RewardType.Credits, RewardCollectedDispatchingMode.ForEach);
                    _rewardsManager.ClaimAll(RewardEvent.Purchase, RewardType.Smilie, RewardCollectedDispatchingMode.ForEach);
                }
            }
        }


        /// <summary>
        /// Pairs the two loading events: the returned disposable bubbles the stop event when it is
        /// disposed.
        /// </summary>
        private IDisposable StartLoading()
        {
            DispatchBubblingEvent(StartChatLoadingEvent.Default);
            return new Disposable(() => DispatchBubblingEvent(StopChatLoadingEvent.Default));
        }
    }
}
