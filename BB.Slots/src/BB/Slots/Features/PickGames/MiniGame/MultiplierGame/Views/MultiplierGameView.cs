/*
 * Multiplier game view that plugs multiplier parts into the mini pick game view. Each round model
 * gets a MultiplierGameRoundView over its indexed round container, sharing this view's nodes and
 * widgets providers. Widgets come from MiltiplierGameWidgetsProvider, which the round view's
 * constructor needs as its prize-widgets provider.
 */
using BB.Features.Assets.Common;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views.Widgets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views
{
  internal class MultiplierGameView : MiniPickGameView, IMultiplierGameView
  {
    public MultiplierGameView(
      ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
      : base(root, contentManager, commonSounds) { }

    protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model) =>
      new MultiplierGameRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider)
        .WithModel(model);

    protected override IPickGameWidgetsProvider CreateWidgetsProvider() =>
      new MiltiplierGameWidgetsProvider(NodesProvider, Content, Pulse);
  }
}
