// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Infrastructure {
    /// <summary>
    /// Finer steps checked through IFtueInfoFacade.IsSubStepAvailable.
    /// </summary>
    public enum FtueTutorialSubStep {
        LobbyDailyBonus,
        PowerupWidgetSun,
        PowerupWidgetFinger
    }
}
