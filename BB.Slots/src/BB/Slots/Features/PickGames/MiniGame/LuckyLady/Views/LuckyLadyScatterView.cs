/*
 * Scatter pick-game view for this game. It plugs this game's round view and prize widget provider
 * into the shared scatter view, which calls the two factory methods below.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views
{
    internal class LuckyLadyScatterView : ScatterPickGameView, ILuckyLadyScatterView
    {
        public LuckyLadyScatterView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
        }

        /// <summary>
        /// Each round view gets the container for its round index, this view as the event sender,
        /// and the shared providers. The model is attached afterwards.
        /// </summary>
        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model) =>
            new LuckyLadyScatterRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider)
                .WithModel(model);

        /// <summary>
        /// This provider also implements the prize-widgets interface, which the round view casts
        /// to.
        /// </summary>
        protected override IPickGameWidgetsProvider CreateWidgetsProvider() =>
            new LuckyLadyWidgetsProvider(NodesProvider, Content, Pulse);
    }
}
