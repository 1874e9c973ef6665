/*
 * Widgets provider that adds prize widgets on top of the base pick-game widgets. WithModel
 * rebuilds the prize list each time it is called. It collects text nodes with the win-label id
 * that carry none of the known postfixes and wraps them in a single PlainAmountWidget. When no
 * such nodes are found, the list stays empty.
 */
using JetBrains.Annotations;
using Monosyne;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne.Scene.V3;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using System.Collections.Generic;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views.Widgets
{
  internal class MiltiplierGameWidgetsProvider : PickGameWidgetsProvider, IPickGamePrizeWidgetsProvider
  {
    public MiltiplierGameWidgetsProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse)
      : base(nodesProvider, root, pulse) { }

    public override IPickGameWidgetsProvider WithModel(PickGameModel model)
    {
      var prizeWidgets = new List<IPickGameWidget<int>>();
      var winLabels = ControlNodesUtils.FindNodesWithoutPostfixes<AbstractTextRendererNode>(Root,
                                                                                            WinLabelContainerId,
                                                                                            NodeNaming.AllPostfixes);
      if (!winLabels.IsNullOrEmpty())
      {
        prizeWidgets.Add(new PlainAmountWidget(winLabels));
      }

      _prizeWidgets = prizeWidgets;
      return base.WithModel(model);
    }
    
    /// <summary>
    /// Returns the list instance built by the latest WithModel call; before any such call the field
    /// is still null.
    /// </summary>
    public List<IPickGameWidget<int>> GetPrizeWidgets()
    {
      return _prizeWidgets;
    }

    private const string WinLabelContainerId = "tf_win_cont";

    private List<IPickGameWidget<int>> _prizeWidgets;
  }
}
