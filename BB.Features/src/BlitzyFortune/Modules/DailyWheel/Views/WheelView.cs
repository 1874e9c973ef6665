/*
 * Base for wheel views. It finds the numbered wedge placeholders from index 0 and exposes their
 * count, so callers know how many wedge views to build before calling SetWedges.
 */
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
	internal abstract class WheelView : UiControl, IWheelView {
		
		private readonly IControlComponentHolder _redrawModeStates;
		
		private ContainerNode[] WedgePlaceholders { get; }
		
		public int RequiredWedgesQuantity => WedgePlaceholders.Length;


		protected WheelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
			WedgePlaceholders = _rootNode.FindByIndexFormat<ContainerNode>("wedge_{0}_ph", 0).ToArray();
			_redrawModeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("redraw_mode_states");
		}
		
		/// <summary>
		/// wedges must hold at least RequiredWedgesQuantity items, and any extras are ignored.
		/// Placeholder i receives wedges[i], so array order sets position on the wheel.
		/// </summary>
		public void SetWedges(IWedgeView[] wedges) {
			for (int i = 0; i < WedgePlaceholders.Length; i++) {
				WedgePlaceholders[i].AddChild(wedges[i]);
			}
		}

		public void SwitchOffRedrawMode() {
			_redrawModeStates.ToState("once");
		}

		public void SwitchOnRedrawMode() {
			_redrawModeStates.ToState("every_frame");
		}
	}
}
