/*
 * Registers DefaultSelectionGamesFactory as the ISelectionGamesFactory service and adds no views.
 */
using BB.Slots.Common.Info;
using BB.Slots.Features.SelectionGames.Info;

namespace BB.Slots.Common.Flow.Modules.PickGame.Info
{
    internal class DefaultSelectionGameRegistrator : AbstractSelectionGameRegistrator
    {
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
        }

        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<ISelectionGamesFactory, DefaultSelectionGamesFactory>();
        }
    }
}
