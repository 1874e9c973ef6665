/*
 * Plain wedge view that shows a reward icon, scaled to fit its placeholder, and a preformatted
 * amount string. Both nodes are found by id when the view is built, and content is set only
 * through SetWedgeContent.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {

	internal class WedgeView : UiControl, IWedgeView {
		private readonly ContainerNode _iconPlaceholder;
		private readonly AbstractTextRendererNode _rewardAmount;
		
		public WedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
			_iconPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
			_rewardAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount");
		}
		
		public void SetWedgeContent(IContentView rewardIcon, string rewardAmount) {
			SetReward(rewardIcon, rewardAmount);
		}
		
		private void SetReward(IContentView rewardIcon, string rewardAmount) {
			_iconPlaceholder.AddWithScaling(rewardIcon, StretchMode.FitInside);
			_rewardAmount.SetText(rewardAmount);
		}
	}
}
