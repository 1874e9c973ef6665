/*
 * Tooltip for a mid-tier gift that shows a tier point count, formatted with comma separators, in
 * the tf_tier_points text node. It gives the root node's bounds to the base tooltip as its
 * bounding rectangle.
 */
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using ContentSystem;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
	public class ChefTiersMapMidTierGiftTooltip : OneWayTooltip, IChefTiersMapMidTierGiftTooltip
	{
		public ChefTiersMapMidTierGiftTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : 
			base(rootNode, contentManager, inputManager)
		{
			_textView = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_tier_points");
		}

		public void SetData(int tierPoints)
		{
			_textView.SetText(tierPoints.ToCommaSeparatedString());
		}

		protected override Rectangle GetBoundingRect()
		{
			return _rootNode.BoundingRect;
		}

		private readonly AbstractTextRendererNode _textView;
	}
}
