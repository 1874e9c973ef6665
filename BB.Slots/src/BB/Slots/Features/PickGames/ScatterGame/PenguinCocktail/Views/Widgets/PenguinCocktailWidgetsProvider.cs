/*
 * Widgets provider that adds one prize widget per tier to the common pick game widgets. The prize
 * widgets are built inside WithModel from nodes under Root. GetPrizeWidgets therefore returns null
 * before the first WithModel call, and each call replaces the list.
 */
using System.Collections.Generic;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views.Widgets
{
    internal class PenguinCocktailWidgetsProvider :
        PickGameWidgetsProvider,
        IPickGamePrizeWidgetsProvider
    {
        private List<IPickGameWidget<int>> _prizeWidgets;

        public PenguinCocktailWidgetsProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse)
            : base(nodesProvider, root, pulse)
        {
        }

        public override IPickGameWidgetsProvider WithModel(PickGameModel model)
        {
            // Capacity equals the tier count, which is three.
            var prizeWidgets = new List<IPickGameWidget<int>>(PenguinCocktailConstants.PrizeContainers.Count);

            foreach (var containerPair in PenguinCocktailConstants.PrizeContainers)
            {
                // Looks for the bare mapped name with postfixes ignored. The round view instead
                // looks for the name plus "_cont".
                var prizeNode = Root.FindNodeWithoutPostfixes<ContainerNode>
                    (containerPair.Value, NodeNaming.AllPostfixes);
                
                var texts = prizeNode.FindAllById<AbstractTextRendererNode>("tf_prize")
                    .ToArray();
                
                // All "tf_prize" texts under one tier go into a single widget built with that
                // tier's multiplier of 1, 2 or 3.
                prizeWidgets.Add(new MultipliedAmountWidget(PenguinCocktailConstants.PrizeMultipliers[containerPair.Key], texts));
            }

            // Stored before base.WithModel runs, so the list is in place when this method returns.
            _prizeWidgets = prizeWidgets;

            return base.WithModel(model);
        }

        public List<IPickGameWidget<int>> GetPrizeWidgets() => _prizeWidgets;
    }
}
