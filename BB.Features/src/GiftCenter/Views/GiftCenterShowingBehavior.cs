/*
 * Showing behavior for the gift center popup: it scales and fades the view in with input locked,
 * and on hide it fades out with input locked and runs one custom part that hides the view and
 * plays the title's hide animation.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
    internal class GiftCenterShowingBehavior : GenericShowingBehavior
	{
		private const float FadeOutDuration = 400f;

		protected readonly IGiftCenterView GiftCenterView;

		public GiftCenterShowingBehavior(IGiftCenterView giftCenterView)
		{
			GiftCenterView = giftCenterView;
			ShowOptions = ShowingBehaviorOptions.ScaleX | ShowingBehaviorOptions.ScaleY | ShowingBehaviorOptions.FadeAlpha | ShowingBehaviorOptions.InputLock;
			HideOptions = ShowingBehaviorOptions.FadeOut | ShowingBehaviorOptions.InputLock;
			ScalableSettings = new ScalableSettings(0.85f, 1f, 1.33333337f, 1.6666666f);
			FadeOutSettings = new FadeAnimationSettings(400f, 0.8f, 0f);
		}

		protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			var partBehavior = new PartBehavior(view, () => { }, HideAsync, () => { });
			builder.AddPart(partBehavior);
		}

		/// <summary>
		/// Hide switches the view's parts off at once; the returned task is the title's hide event,
		/// which the hide part can await.
		/// </summary>
		protected virtual Task HideAsync()
		{
			GiftCenterView.Hide();
			return GiftCenterView.HideTitleAsync();
		}
	}
}
