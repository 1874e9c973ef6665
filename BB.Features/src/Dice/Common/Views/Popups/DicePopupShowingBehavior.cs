/*
 * Builds the popup show and hide animations from option flags. It also adds the popup content's
 * own ShowAsync or HideAsync as an extra part, when the content provides one.
 */
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views.Popups
{

	internal class DicePopupShowingBehavior : GenericShowingBehavior
	{
		/// <summary>
		/// Default turns on both flags, so showing uses Show, Fade, Scale and Bounce, and hiding
		/// uses Hide, Fade and Scale.
		/// </summary>
		public static readonly DicePopupShowingBehavior Default = new DicePopupShowingBehavior(true, true);

		public DicePopupShowingBehavior(bool withFade, bool scalable)
		{
			ShowOptions = ShowingBehaviorOptions.Show;
			HideOptions = ShowingBehaviorOptions.Hide;
			if (withFade)
			{
				ShowOptions |= ShowingBehaviorOptions.Fade;
				HideOptions |= ShowingBehaviorOptions.Fade;
			}
			if (scalable)
			{
				// Bounce is added only to the show options.
				ShowOptions |= ShowingBehaviorOptions.Scale | ShowingBehaviorOptions.Bounce;
				HideOptions |= ShowingBehaviorOptions.Scale;
			}
		}

		protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
		{
			var childAsShowable = child as IShowablePopup;
			if (childAsShowable != null)
			{
				// Only the middle delegate does work. It is the child's ShowAsync, and the part is
				// added before the base class adds its parts.
				var partBehavior = new PartBehavior(view, () => { }, childAsShowable.ShowAsync, () => { });
				builder.AddPart(partBehavior);
			}

			base.OnBuildShow(builder, view, child);
		}

		protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, BB.Assets.IContentView child)
		{
			// Content that does not implement IHidablePopup gets only the base hide parts.
			var childAsHidable = child as IHidablePopup;
			if (childAsHidable != null)
			{
				var partBehavior = new PartBehavior(view, () => { }, childAsHidable.HideAsync, () => { });
				builder.AddPart(partBehavior);
			}

			base.OnBuildHide(builder, view, child);
		}
	}
}
