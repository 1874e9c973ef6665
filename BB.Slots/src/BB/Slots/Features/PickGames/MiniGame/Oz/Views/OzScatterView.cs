/*
 * Declares the Oz scatter view contract and its implementation. The implementation is a
 * multiplier-game view loaded from the scatter package resource. Its only change is that each
 * round gets an OzScatterRoundView, built on the round container that matches the model's index.
 */
using BB.Features.Assets.Common;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.Oz.Views
{
    internal interface IOzScatterView : IMultiplierGameView
    {
    }

    [SlotResource(SlotPackages.Scatter, "scatter.object")]
    internal class OzScatterView : MultiplierGameView, IOzScatterView
    {
        public OzScatterView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
        }

        /// <summary>
        /// This view is handed in as the root event sender, so events from each round view go
        /// through it.
        /// </summary>
        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
        {
            return new OzScatterRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider).WithModel(model);
        }
    }
}
