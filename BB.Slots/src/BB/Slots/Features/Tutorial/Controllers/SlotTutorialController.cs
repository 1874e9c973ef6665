/*
 * Runs the slot tutorial inside a slots game scene. OnStart checks the scene type, availability
 * and UI version, then either waits for the first apparatus activation or completes with an error.
 * Activation is handled once: it hides the menu button and starts the tutorial run. OnStop shows
 * the menu button again only if that happened. The controller serves as its own step context.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui;
using BB.Slots.Features.Tutorial.Steps;
using BB.Utils;
using DynamicConfig;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Tutorial.Controllers
{
	internal class SlotTutorialController : TutorialControllerBase<ITutorialStepsContext>, ITutorialStepsContext
	{
		private readonly IDynamicConfig _config;
		private readonly ITutorialStepsFactory<ITutorialStepsContext> _factory;
		private readonly ISceneHolder _sceneHolder;
		private readonly ISlotFeaturesProvider _slotFeatures;
		private readonly MachineEventsAggregator _eventsAggregator;
		private bool _isTutorialStarted;

		private readonly SceneType[] _sceneTypes = new[]
		{
			SceneType.SlotsGame
		};

		public SlotTutorialController(IUiFactory uiFactory,
		                              ITutorialFacade tutorialFacade,
		                              IDynamicConfig config,
		                              NavigationStack navigationStack,
		                              IShowTutorialPopupCommand showPopupCommand,
		                              ISceneHolder sceneHolder,
		                              ISlotFeaturesProvider slotFeatures,
		                              MachineEventsAggregator eventsAggregator,
		                              SlotTutorialStepsFactory factory)
			: base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder,
			       factory)
		{
			_config = config;
			_factory = factory;
			_sceneHolder = sceneHolder;
			_slotFeatures = slotFeatures;
			_eventsAggregator = eventsAggregator;
		}

		public override ContainerNode OverlayScene => null;

		protected override ITutorialStepsContext Context => this;

		protected override SceneType[] SceneTypes => _sceneTypes;

		protected override void OnStart()
		{
			// All three must hold: the current scene is SlotsGame, the tutorial is available, and
			// the UI type is Version1. Otherwise the tutorial ends at once with
			// TutorialResult.Error.
			if (SceneTypes.Contains(_sceneHolder.Scene) && IsTutorialAvailable() &&
			    _slotFeatures.UiType == SlotUiType.Version1)
			{
				_eventsAggregator.ApparatusActivated.Subscribe(ApparatusOnActivated);
			}
			else
			{
				Complete(TutorialResult.Error);
			}
		}

		protected override void OnStop()
		{
			_eventsAggregator.ApparatusActivated.Unsubscribe(ApparatusOnActivated);

			if (_isTutorialStarted)
			{
				DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
			}
		}

		private void ApparatusOnActivated(Slots.Common.Reels.IApparatus apparatus)
		{
			// Unsubscribing first makes this a one-shot handler, so later activations do not start
			// the tutorial again.
			_eventsAggregator.ApparatusActivated.Unsubscribe(ApparatusOnActivated);

			DispatchBubblingEvent(SidePanelEvents.HideMenuButtonEvent.Default);
			RunTutorialAsync();
			_isTutorialStarted = true;
		}

		protected override bool IsTutorialAvailable()
		{
			// Available only when the config flag does not disable it and the steps factory still
			// has a step to run.
			return !_config.Get<bool>("tutorial:disable_slot_city_tutorial") && _factory.HasNextStep();
		}
	}
}
