/*
 * Widgets provider for the memory scatter game that adds a round prizes widget, built over the
 * root node with the shared rewards node provider. Every WithModel call creates a new widget
 * before base setup runs, so GetPrizeWidget returns null until WithModel has been called.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Info;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Widgets
{
    internal class MemoryScatterWidgetProvider : PickGameWidgetsProvider, IMemoryScatterWidgetProvider
    {
        private readonly ContainerNode _root;
        private readonly MemoryRewardsNodeProvider _rewardsNodeProvider;
        private MemoryRoundPrizesWidget _prizesWidget;
        
        public MemoryScatterWidgetProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse,
            MemoryRewardsNodeProvider rewardsNodeProvider) : base(nodesProvider, root, pulse)
        {
            _root = root;
            _rewardsNodeProvider = rewardsNodeProvider;
        }

        public override IPickGameWidgetsProvider WithModel(PickGameModel model)
        {
            _prizesWidget = new MemoryRoundPrizesWidget(_root ,_rewardsNodeProvider);
            return base.WithModel(model);
        }

        /// <summary>
        /// Returns the widget created by the most recent WithModel call.
        /// </summary>
        public IPickGameWidget<PickRewardModel> GetPrizeWidget()
            => _prizesWidget;
    }
}
