/*
 * Sets the show and hide options of the album popup and adds the popup's own open and close
 * animations to the built show and hide sequences.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Views;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	internal class AlbumShowingBehavior : GenericShowingBehavior
	{
		private readonly IAlbumPopup _albumPopup;

		internal AlbumShowingBehavior(IAlbumPopup albumPopup)
		{
			_albumPopup = albumPopup;
			ShowOptions = ShowingBehaviorOptions.BlockInput | ShowingBehaviorOptions.AnimateFade | ShowingBehaviorOptions.AnimateMove | ShowingBehaviorOptions.WaitForAnimation;
			// Hiding uses the Animate flags with the scale in/out bit cleared.
			HideOptions = ShowingBehaviorOptions.Animate & ~ShowingBehaviorOptions.AnimateScaleInOut;
			ScalableSettings = new ScalableSettings(0.75f);
		}

		protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			// Only the middle callback does any work. The part is added before the base class
			// builds its own parts.
			var partBehavior = new PartBehavior(view, () => { }, _albumPopup.PlayOpenAnimationAsync, () => { });
			builder.AddPart(partBehavior);
			base.OnBuildShow(builder, view, child);
		}

		protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			var partBehavior = new PartBehavior(view, () => { }, _albumPopup.PlayCloseAnimationAsync, () => { });
			builder.AddPart(partBehavior);
			base.OnBuildHide(builder, view, child);
		}
	}
}
