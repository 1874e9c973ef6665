/*
 * Registers the view and services that run the pick game for this machine. The view interface is
 * bound to PuppyLoveGameView. The round factory and the pick processor use default
 * implementations. The games factory and the model converter are specific to this game. Picks use
 * the empty pick model, so neither the converter nor the processor gets game-specific data.
 */
using BB.Slots.Common.Flow.Modules.PickGame.Info;
using BB.Slots.Common.Info;
using BB.Slots.Features.SelectionGames.Info;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Info;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Models;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Services;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views;

namespace BB.Slots.Machines.Game962.Flow.Modules.PickGame.Info
{
    internal class PuppyLoveSelectionGameRegistrator : AbstractSelectionGameRegistrator
    {
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IPuppyLoveGameView, PuppyLoveGameView>();
        }

        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<ISelectionRoundFactory, DefaultSelectionRoundFactory>();
            registrar.RegisterService<ISelectionGamesFactory, PuppyLoveSelectionGamesFactory>();
            // This converter produces PuppyLoveGameModel, the model type tied to this game.
            registrar.RegisterService<ISelectionGameModelConverter<PuppyLoveGameModel>, PuppyLoveModelConverter>();
            // The pick converter and the pick processor below must use the same pick model type,
            // EmptySelectionPickModel.
            registrar.RegisterService<ISelectionPickConverter<EmptySelectionPickModel>, EmptySelectionPickConverter>();
            registrar.RegisterService<ISelectionPickProcessor<EmptySelectionPickModel>,
                DefaultSelectionPickProcessor<EmptySelectionPickModel>>();
        }
    }
}
