/*
 * Scatter pick game view for Zalno Ria Cove. It holds the injected collection item builder and
 * hands that same instance to every round view it creates, so all rounds share one builder whose
 * pending outline lasts for a single Build.
 */
using BB.Features.Assets.Common;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views
{
    internal interface IZalnoRiaCoveScatterView : IScatterPickGameView
    {

    }

    internal class ZalnoRiaCoveScatterView : ScatterPickGameView, IZalnoRiaCoveScatterView
    {
        protected readonly ICollectionItemBuilder _collectionItemBuilder;

        public ZalnoRiaCoveScatterView(
            ContainerNode root,
            IHierarchicContentManager contentManager,
            ICommonSounds commonSounds,
            ICollectionItemBuilder itemBuilder)
            : base(root, contentManager, commonSounds)
        {
            _collectionItemBuilder = itemBuilder;
        }

        protected override IPickGameRoundView CreateRoundView(PickGameRoundModel model)
        {
            // Each round view is built on the container for the model's round index, with this
            // view as the root event sender.
            return new ZalnoRiaCoveRoundView(NodesProvider.GetRoundContainer(model.Index), this, NodesProvider, WidgetsProvider, _collectionItemBuilder).WithModel(model);
        }
    }
}
