/*
 * Showing behavior for the maximized popup that plays the popup's own unwrap and wrap animations
 * during showing and hiding. Each build step adds a part whose main action returns the popup's
 * ShowAsync or HideAsync, with empty actions around it, before adding the base parts. Showing
 * waits for assets, and the fade setting is zero.
 */
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundMaximizedPopupBehavior : GenericShowingBehavior
    {
        private readonly IThanksgivingPreRoundMaximizedPopupView _popup;

        public ThanksgivingPreRoundMaximizedPopupBehavior(IThanksgivingPreRoundMaximizedPopupView popup)
        {
            _popup = popup;
            ShowOptions = ShowingBehaviorOptions.WaitAssetsOnShow;
            FadeSettings = new FadeSettings(0);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => { }, () => _popup.ShowAsync(),
                () => { }));

            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => { }, () => _popup.HideAsync(),
                () => { }));

            base.OnBuildHide(builder, view, child);
        }
    }
}
