/*
 * Loads the round asset config, then listens for the server's card setup and for the cards-loaded
 * event, and creates one DynamicPatternCardController for each loaded card. The asset config and
 * the setup are kept in fields, and both are handed to each card controller. Order matters:
 * subscriptions start only after the config load succeeds, and the setup must arrive before the
 * cards load, or error 35013 is raised and no card controllers are made. On stop, the handlers are
 * unsubscribed only if the config had loaded.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Bingo.Common.Exception;
using BB.Features.ResourceConfig;
using Core;
using Ioc.Attributes;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
	/// <summary>
	/// Loads the round asset config, waits for the server's card setup, and adds one card
	/// controller per card once the cards have loaded.
	/// </summary>
	internal class DynamicPatternRoundCardsController : ControllerBase
	{
		private readonly IDynamicPatternCommunicationService _communicationService;
		private readonly IDynamicPatternPathResolver _pathResolver;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IDynamicPatternInfoProvider _infoProvider;
		private readonly IBingoDataObservableRepository _bingoDataObservableRepository;

		private DynamicPatternCardConfigurationModel _cardsConfiguration;
		private DynamicPatternRoundAssetConfigModel _roundAssetConfigModel;

		public DynamicPatternRoundCardsController(IDynamicPatternCommunicationService communicationService,
		                                          IDynamicPatternPathResolver pathResolver,
		                                          BingoEventAggregator bingoEventAggregator,
		                                          ICreateControllerCommand createControllerCommand,
		                                          IResourceConfigLoader resourceConfigLoader,
		                                          IDynamicPatternInfoProvider infoProvider,
		                                          IBingoDataObservableRepository bingoDataObservableRepository)
		{
			_communicationService = communicationService;
			_pathResolver = pathResolver;
			_bingoEventAggregator = bingoEventAggregator;
			_createControllerCommand = createControllerCommand;
			_resourceConfigLoader = resourceConfigLoader;
			_infoProvider = infoProvider;
			_bingoDataObservableRepository = bingoDataObservableRepository;
		}

		public override bool HasFastInitialization => true;

		/// <summary>
		/// Turns true on the first setup and stays true, because no code here sets
		/// _cardsConfiguration back to null, so any later setup goes to the duplicate-error branch.
		/// </summary>
		private bool CardConfigurationWasReceived => _cardsConfiguration != null;

		protected override void OnInitialize()
		{
		}

		/// <summary>
		/// Subscriptions are added only after the config has loaded. OnStop uses a null config to
		/// know that nothing was subscribed.
		/// </summary>
		protected override async void OnStart()
		{
			var filePath = _pathResolver.GetRoundAssetConfigPath();
			// StopToken lets a stop during loading cancel the load. The IsCancelled check then
			// returns before anything is subscribed, and OnStop sees a null config and skips the
			// unsubscribe.
			var result = await _resourceConfigLoader.GetConfigAsync<DynamicPatternRoundAssetConfigModel>(filePath, StopToken);
			
			if(result.IsCancelled)
				return;
			
			_roundAssetConfigModel = result.Result;
			// The bar size goes into the shared info model before the handlers are subscribed, so
			// it is already set when any card controller is created.
			_infoProvider.InfoModel.CardProgressBarMaxItemsAmount = _roundAssetConfigModel.cardProgressBarMaxItemsAmount;
			_communicationService.CardsConfigurationReceived += OnCardsConfigurationReceived;
			_bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
		}

		protected override void OnStop()
		{
			if(_roundAssetConfigModel == null)
				return;
			
			// Clearing the config here makes a second OnStop return early instead of unsubscribing
			// again.
			_roundAssetConfigModel = null;
			
			_communicationService.CardsConfigurationReceived -= OnCardsConfigurationReceived;
			_bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
		}

		protected override void OnDispose()
		{
		}

		private void OnCardsConfigurationReceived(DynamicPatternCardConfigurationModel model)
		{
			// A repeat setup is reported as an error but still replaces the earlier one.
			if (CardConfigurationWasReceived)
			{
				var bingoGameException = new BingoGameException(35014, "DynamicPattern data has been received twice");
				_bingoEventAggregator.Room.RoomError.Raise(bingoGameException);
			}

			_cardsConfiguration = model;
			// These values come from the newest setup, so a repeated setup overwrites what the
			// first one wrote.
			_infoProvider.InfoModel.CollectedSquaresBarEnabled = _cardsConfiguration.CollectedSquaresBarEnabled;
			_infoProvider.InfoModel.FinishSquaresRequired = _cardsConfiguration.RequiredFinishSquaresCount;
		}

		private void OnBingoCardsLoaded(IReadOnlyCollection<IBingoCard> cards)
		{
			if (CardConfigurationWasReceived)
			{
				AddCardControllers(cards);
				return;
			}

			// Cards that loaded before the setup arrived get no controllers; only an error is
			// raised.
			var bingoGameException = new BingoGameException(35013, "DynamicPattern data hasn't been received before round start");
			_bingoEventAggregator.Room.RoomError.Raise(bingoGameException);
		}

		private void AddCardControllers(IReadOnlyCollection<IBingoCard> cards)
		{
			// The try result is ignored, so a missing "dynamic_pattern_data" entry leads to a null
			// dereference below.
			_bingoDataObservableRepository.TryGetValue("dynamic_pattern_data",
			                                           out ObservableItem<DynamicPatternData> dynamicPatternData);

			foreach (var card in cards)
			{
				// Every card gets the same setup, asset config and boost flag; only the card
				// differs. For example, three loaded cards give three controllers built from
				// identical shared data.
				var controllerArguments = new DynamicPatternCardController.Parameters(_cardsConfiguration, card,
				                                                                      _roundAssetConfigModel,
				                                                                      dynamicPatternData.Value
				                                                                                        .IsBoostActive);

				// Passing this controller as the parent adds each card controller under it.
				_createControllerCommand.CreateAndAddController<DynamicPatternCardController, DynamicPatternCardController.Parameters>(
					this, controllerArguments);
			}
		}
	}
}
