/*
 * Showing behavior for the coloring popups, reached only through the single Default instance and
 * set to play the popup sound.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Coloring.Common.Win.Views;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Utils
{
	internal class ColoringPopupShowingBehavior : GenericShowingBehavior
	{
		public static readonly ColoringPopupShowingBehavior Default = new ColoringPopupShowingBehavior();

		private ColoringPopupShowingBehavior()
		{
			ShowOptions = ShowingBehaviorOptions.PopupSound;
		}

		protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			// A child that implements IHidableView gets a hide part built on its HideAsync, with
			// the other two actions left as no-ops. This part is added ahead of the parts that the
			// base adds.
			if (child is IHidableView hidableView)
			{
				PartBehavior partBehavior = new PartBehavior(view, () => { }, hidableView.HideAsync, () => { });


				builder.AddPart(partBehavior);
			}

			base.OnBuildHide(builder, view, child);
		}
	}
}
