/*
 * Widgets provider for the collection game that replaces the base total-win widget with a
 * PlainAmountWidget over the same texts. The frame pulse is not passed to that widget.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views.Widgets
{
	internal class CollectionGameWidgetsProvider : PickGameWidgetsProvider
	{
		public CollectionGameWidgetsProvider(IPickGameNodesProvider nodesProvider, ContainerNode root, IFramePulse pulse) : 
			base(nodesProvider, root, pulse) { }

		protected override IPickGameWidget<int> CreateTotalWinWidget(AbstractTextRendererNode[] texts, IFramePulse pulse) =>
			new PlainAmountWidget(texts);
	}
}
