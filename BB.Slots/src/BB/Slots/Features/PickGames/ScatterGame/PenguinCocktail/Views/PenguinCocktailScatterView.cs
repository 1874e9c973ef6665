/*
 * Scatter pick game view that supplies the Penguin Cocktail round view and widgets provider
 * through the factory overrides of ScatterPickGameView. It passes its own nodes provider, content
 * and pulse through to them.
 */
using BB.Features.Assets.Common;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views.Widgets;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views
{
    internal class PenguinCocktailScatterView : ScatterPickGameView, IPenguinCocktailScatterView
    {
        public PenguinCocktailScatterView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds
        ) : base(root, contentManager, commonSounds)
        {
        }
        
        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
        {
            // Each round view is built on the container found by the round's index, with this view
            // as its event sender.
            var container = NodesProvider.GetRoundContainer(model.Index);
            // The round view casts WidgetsProvider to IPickGamePrizeWidgetsProvider, which
            // PenguinCocktailWidgetsProvider implements.
            return new PenguinCocktailScatterRoundView(container, this, NodesProvider, WidgetsProvider).WithModel(model);
        }

        protected override IPickGameWidgetsProvider CreateWidgetsProvider()
        {
            // Content is the root that the provider searches for the per-tier prize nodes.
            return new PenguinCocktailWidgetsProvider(NodesProvider, Content, Pulse);
        }
    }
}
