/*
 * Supplies the round view with one amount widget per prize container on top of the base pick-game
 * widgets. The list is rebuilt on every WithModel call, and only containers that have prize text
 * nodes get a widget.
 */
using System.Collections.Generic;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views.Widgets
{
    internal class LuckyLadyWidgetsProvider : PickGameWidgetsProvider, IPickGamePrizeWidgetsProvider
    {
        /// <summary>
        /// Stays null until WithModel runs. GetPrizeWidgets returns it as is.
        /// </summary>
        private List<IPickGameWidget<int>> _prizeWidgets;
        
        public LuckyLadyWidgetsProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse) : base(nodesProvider, root, pulse)
        {
        }

        public override IPickGameWidgetsProvider WithModel(PickGameModel model)
        {
            var widgets = new List<IPickGameWidget<int>>(LuckyLadyConstants.PrizeContainers.Count);
            
            foreach (var kv in LuckyLadyConstants.PrizeContainers)
            {
                // Looks for the container node named after the event with a "_cont" suffix,
                // ignoring any naming postfix. If that node is missing, the null-conditional turns
                // the text list into null.
                var texts = Root.FindNodeWithoutPostfixes<ContainerNode>(kv.Value + "_cont", NodeNaming.AllPostfixes)
                    ?.FindAllById<AbstractTextRendererNode>("tf_prize");
                
                // Containers without text nodes are skipped, so the list can be shorter than four
                // and later indices shift.
                if (!texts.IsNullOrEmpty())
                {
                    widgets.Add(new PlainAmountWidget(texts));
                }
            }

            // The list is replaced before the base applies the model.
            _prizeWidgets = widgets;
            
            return base.WithModel(model);
        }

        public List<IPickGameWidget<int>> GetPrizeWidgets() => _prizeWidgets;
    }
}
