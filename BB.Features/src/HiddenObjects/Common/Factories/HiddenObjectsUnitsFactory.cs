/*
 * Assembles the saga cards unit and the level slots, timing and penalty units from level data,
 * popup view components and injected services. The timing unit receives two accurate countdown
 * decorators. Both tick from the shared frame pulse every 100 ms and map remaining time through
 * CeilingSeconds. The first countdown is built with the 1000 ms threshold and the second with 0
 * ms, while both decorators receive the 1000 ms value as their last argument.
 */
#nullable enable

using BB.Features.Common.Extension;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Minigame.Level.Common.Animations;
using BB.Features.HiddenObjects.Minigame.Level.Units;
using BB.Features.HiddenObjects.Minigame.Saga.Units;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.Utils;
using BB.Features.HiddenObjects.Common.Resources;
using Monosyne;

namespace BB.Features.HiddenObjects.Common.Factories
{
	internal class HiddenObjectsUnitsFactory : IHiddenObjectsUnitsFactory
	{
		/// <summary>
		/// Update interval in milliseconds passed to both countdowns.
		/// </summary>
		private const float AccurateUpdateIntervalMs = 100;
		private const float RoundCountdownExpirationThresholdMs = 0;
		/// <summary>
		/// Passed both as the first countdown's threshold and as the decorator argument of both
		/// countdowns.
		/// </summary>
		private const float WarningCountdownHighlightThresholdMs = 1000;

		private readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
		private readonly IHiddenObjectsLevelAnimator _hiddenObjectsLevelAnimator;
		private readonly IFramePulse _framePulse;

		public HiddenObjectsUnitsFactory(
			IHiddenObjectsViewFactory hiddenObjectsViewFactory,
			IHiddenObjectsLevelAnimator hiddenObjectsLevelAnimator,
			IFramePulse framePulse)
		{
			_hiddenObjectsViewFactory		= hiddenObjectsViewFactory;
			_hiddenObjectsLevelAnimator		= hiddenObjectsLevelAnimator;
			_framePulse						= framePulse;
		}

		public IHiddenObjectsCardsUnit CreateSagaCardsUnit(IHiddenObjectsSagaPopupView popupView, GetSagaModel data)
		{
			return new HiddenObjectsCardsUnit(popupView.CardsComponent, data.Saga.Levels);
		}

		public IHiddenObjectsSlotsUnit CreateLevelSlotsUnit(IHiddenObjectsLevelContext levelContext)
		{
			// The slots unit takes its theme id from Level, whereas the penalty unit below reads
			// it from GameData.
			return new HiddenObjectsSlotsUnit(levelContext.Data.Level.ThemeId, levelContext.Data.Slots, levelContext.PopupView, _hiddenObjectsViewFactory);
		}

		public IHiddenObjectsTimingUnit CreateLevelTimingUnit(IHiddenObjectsLevelContext levelContext)
		{
			return new HiddenObjectsTimingUnit(
				levelContext.Data.LoadingDuration,
				levelContext.Data.RoundDuration,
				levelContext.Data.WarningDuration,
				levelContext.PopupView.LoadingTimerComponent,
				levelContext.PopupView.RoundTimerComponent,
				new AccurateCountdownDecorator(
					new Countdown(_framePulse, AccurateUpdateIntervalMs, WarningCountdownHighlightThresholdMs),
					timeSpan => timeSpan.CeilingSeconds(),
					WarningCountdownHighlightThresholdMs
				),
				new AccurateCountdownDecorator(
					new Countdown(_framePulse, AccurateUpdateIntervalMs, RoundCountdownExpirationThresholdMs),
					timeSpan => timeSpan.CeilingSeconds(),
					WarningCountdownHighlightThresholdMs
				)
			);
		}

		public IHiddenObjectsPenaltyUnit CreateLevelPenaltyUnit(IHiddenObjectsLevelContext levelContext)
		{
			// The level context itself is passed along with the animator, so the penalty unit gets
			// the whole context and not only its data.
			return new HiddenObjectsPenaltyUnit(levelContext.Data.GameData.ThemeId, levelContext.Data.Penalties, levelContext, _hiddenObjectsLevelAnimator);
		}
	}
}
