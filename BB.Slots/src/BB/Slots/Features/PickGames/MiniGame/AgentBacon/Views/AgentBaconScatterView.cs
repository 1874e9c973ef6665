/*
 * Binds the multiplier game to the scatter package's scene object and swaps in the Agent Bacon
 * round view, which adds a start button and a streak popup on top of multiplier rounds.
 */
using System;
using BB.Features.Assets.Common;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views
{
  /// <summary>
  /// Multiplier game view whose rounds use AgentBaconScatterRoundView.
  /// </summary>
  [SlotResource(SlotPackages.Scatter, "scatter.object")]
  internal class AgentBaconScatterView : MultiplierGameView, IAgentBaconScatterView
  {
    public AgentBaconScatterView(
      ContainerNode root, IHierarchicContentManager contentManager,
      ICommonSounds commonSounds)
      : base(root, contentManager, commonSounds) { }

    /// <summary>
    /// The round index picks the container from the nodes provider, and every round shares this
    /// view's nodes and widgets providers.
    /// </summary>
    protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model) =>
      new AgentBaconScatterRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider)
        .WithModel(model);
  }
}
