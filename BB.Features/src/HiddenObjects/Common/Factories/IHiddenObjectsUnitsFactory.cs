/*
 * Creates the units for a hidden objects game. The saga gets one cards unit, built from its popup
 * view and GetSagaModel. A level gets slots, timing and penalty units, each built from the same
 * IHiddenObjectsLevelContext.
 */
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Minigame.Level.Units;
using BB.Features.HiddenObjects.Minigame.Saga.Units;
using BB.Features.HiddenObjects.Minigame.Saga.Views;

namespace BB.Features.HiddenObjects.Common.Factories
{
	internal interface IHiddenObjectsUnitsFactory
	{
		IHiddenObjectsCardsUnit CreateSagaCardsUnit(IHiddenObjectsSagaPopupView popupView, GetSagaModel data);

		IHiddenObjectsSlotsUnit CreateLevelSlotsUnit(IHiddenObjectsLevelContext levelContext);

		IHiddenObjectsTimingUnit CreateLevelTimingUnit(IHiddenObjectsLevelContext levelContext);

		IHiddenObjectsPenaltyUnit CreateLevelPenaltyUnit(IHiddenObjectsLevelContext levelContext);
	}
}
