/*
 * Shows one collection card in the second-chance popup, placing a reward view built by the factory
 * inside a placeholder node.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.SecondChance.View
{
	[SceneResource("builtin/bingo/popups/second_chance", "card.object")]
	internal class SecondChanceCardView : UiControl, ISecondChanceCardView
	{
		private readonly IRewardViewFactory _rewardViewFactory;
		
		private ControlNode _shadowcard_ph;
		private BitmapTextNode _card_counter_txt;
		
		public SecondChanceCardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory) : base(rootNode, contentManager)
		{
			_rewardViewFactory = rewardViewFactory;
		}

		/// <summary>
		/// Taken from the placeholder's current bounds, so it reflects the layout at the time of
		/// the call.
		/// </summary>
		public Size CollectionItemSize => _shadowcard_ph.BoundingRect.Size();
		
		public void SetItem(int itemId)
		{
			// The view is created at exactly the placeholder's size; each call adds another child
			// to the same placeholder.
			IContentView view = _rewardViewFactory.Create(RewardType.Collection, new Options{Id = itemId, Size = _shadowcard_ph.BoundingRect.Size()});
			_shadowcard_ph.AddChild(view);
		}
		
		protected override void InitializeComponents()
		{
			// The nodes are looked up before the base initialization runs.
			_shadowcard_ph = _rootNode.FindById<ControlNode>("shadowcard_ph");
			_card_counter_txt = _rootNode.FindById<BitmapTextNode>("card_counter_txt");
			base.InitializeComponents();
		}
	}
}
