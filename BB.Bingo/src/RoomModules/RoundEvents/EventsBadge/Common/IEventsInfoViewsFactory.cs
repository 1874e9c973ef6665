using BB.Features.Postcard.Badges.Views;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common
{
    /// <summary>
    /// Creates the event badge view. It is synchronous and cannot report failure.
    /// </summary>
    internal interface IEventsInfoViewsFactory
    {
        /// <summary>
        /// Создает представление значка события.
        /// </summary>
        IEventsInfoView Create();
    }
}
