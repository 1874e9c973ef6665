/*
 * View for a top wedge. Besides the reward icon and amount shown by the plain wedge, it switches a
 * size state by wheel type and a background state by wedge colour. All nodes are looked up by id
 * once in the constructor, and the amount string is displayed exactly as passed in.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {

	internal class TopWedgeView : UiControl, ITopWedgeView {
		
		private readonly IControlComponentHolder _backgroundStates;
		private readonly IControlComponentHolder _sizeStates;
		
		private readonly ContainerNode _iconPlaceholder;
		private readonly AbstractTextRendererNode _rewardAmount;
		
		public TopWedgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
			_backgroundStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_states");
			_sizeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("wheel_type");
			_iconPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
			_rewardAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount");
		}
		
		public void SetWedgeContent(IContentView rewardIcon, string rewardAmount) {
			SetReward(rewardIcon, rewardAmount);
		}

		/// <summary>
		/// Only Inner and Outer map to a size state. Any other value leaves the current size state
		/// unchanged.
		/// </summary>
		public void SetWedgeSize(WheelType type) {
			switch (type) {
				case WheelType.Inner:
					_sizeStates.ToState("inner_regular");
					break;
				case WheelType.Outer:
					_sizeStates.ToState("outer_regular");
					break;
			}
		}

		/// <summary>
		/// Regular and any other type fall through without a state change, so the background keeps
		/// whatever state it already had.
		/// </summary>
		public void SetBackgroundColor(WedgeType type) {
			switch (type) {
				case WedgeType.Black:
					_backgroundStates.ToState("black");
					break;
				case WedgeType.White:
					_backgroundStates.ToState("white");
					break;
			}
		}
		
		private void SetReward(IContentView rewardIcon, string rewardAmount) {
			// The icon is scaled with FitInside so it stays within the placeholder bounds.
			_iconPlaceholder.AddWithScaling(rewardIcon, StretchMode.FitInside);
			_rewardAmount.SetText(rewardAmount);
		}
	}
}
