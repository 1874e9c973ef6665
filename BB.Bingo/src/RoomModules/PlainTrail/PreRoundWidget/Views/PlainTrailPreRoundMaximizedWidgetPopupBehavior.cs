/*
 * Showing behavior for the maximized pre-round popup: a background fade with fade settings built
 * from 0.0, plus a part that plays the widget's own unwrap animation on show and its wrap
 * animation on hide.
 */
using BB.Assets;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundMaximizedWidgetPopupBehavior : GenericShowingBehavior
    {
        private readonly IPlainTrailPreRoundMaximizedWidgetView _widget;

        public PlainTrailPreRoundMaximizedWidgetPopupBehavior(IPlainTrailPreRoundMaximizedWidgetView widget)
        {
            _widget = widget;
            ShowOptions = ShowingBehaviorOptions.BackgroundFade;
            FadeSettings = new FadeSettings(0.0f);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // The widget's animation part is added before the base behavior builds the rest of the
            // show, and it uses no-op callbacks around the awaited animation.
            builder.AddPart(new PartBehavior(view, () => { }, _widget.ShowAsync, () => { }));
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => { }, _widget.HideAsync, () => { }));
            base.OnBuildHide(builder, view, child);
        }
    }
}
