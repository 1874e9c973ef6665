/*
 * Outer wheel view. It extends the shared wedge layout with slots for the inner wheel and the
 * elite banner, plus a spin button and an elite overlay. Each visual mode is a named state on a
 * control component holder. The spin button switches between active, inactive and hidden, and the
 * overlay between on (locked) and off (unlocked). Child views are added into their placeholders
 * rather than replacing them.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
	
	internal class OuterWheelView : WheelView, IOuterWheelView {
		/// <summary>
		/// Starts with an empty delegate, so the Invoke call needs no null check when nothing is
		/// subscribed.
		/// </summary>
		public event Action SpinButtonClicked = () => { };

		private readonly ContainerNode _innerWheelPlaceholder;
		private readonly ContainerNode _eliteBannerPlaceholder;
		
		private readonly IControlComponentHolder _spinButtonStates;
		private readonly IControlComponentHolder _eliteOverlayStates;
		private readonly AbstractButtonNode _spinButton;


		public OuterWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
			_innerWheelPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("inner_wheel_ph");
			_eliteBannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("elite_banner_ph");
			_spinButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spin_btn_states");
			_eliteOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_overlay_states");
			_spinButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("spin_btn");
			// Forwards the button click to SpinButtonClicked. Handlers are read at click time, so
			// subscribers added after construction are also called.
			_spinButton.Clicked += () => SpinButtonClicked.Invoke();
		}


		public void SetInnerWheel(IContentView innerWheel) {
			_innerWheelPlaceholder.AddChild(innerWheel);
		}

		public void SetEliteBanner(IContentView eliteBanner) {
			_eliteBannerPlaceholder.AddChild(eliteBanner);
		}

		public void SetSpinButtonActive() {
			_spinButtonStates.ToState("active");
		}

		public void SetSpinButtonInactive() {
			_spinButtonStates.ToState("inactive");
		}

		public void HideSpinButton() {
			_spinButtonStates.ToState("hidden");
		}

		public void UnlockEliteWheel() {
			_eliteOverlayStates.ToState("off");
		}

		public void LockEliteWheel() {
			_eliteOverlayStates.ToState("on");
		}
	}
}
