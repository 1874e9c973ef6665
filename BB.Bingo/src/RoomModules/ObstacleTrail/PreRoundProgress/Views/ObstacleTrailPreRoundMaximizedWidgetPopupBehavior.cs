/*
 * The showing behavior the controller passes when it opens the maximized widget as a popup. Show
 * and hide each add a part that runs the widget's own unwrap or wrap state, added before the parts
 * the base behavior builds. The constructor sets the FadeOut option and fade settings built from
 * 0.
 */
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedWidgetPopupBehavior : GenericShowingBehavior
    {
        private readonly IObstacleTrailPreRoundMaximizedProgressWidgetView _widget;

        public ObstacleTrailPreRoundMaximizedWidgetPopupBehavior(
            IObstacleTrailPreRoundMaximizedProgressWidgetView widget)
        {
            _widget = widget;
            ShowOptions = ShowingBehaviorOptions.FadeOut;
            FadeSettings = new FadeSettings(0);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // Of the three callbacks, only the middle one does work: it returns the widget's
            // ShowAsync task. The other two are no-ops.
            builder.AddPart(new PartBehavior(view, () => { }, () => _widget.ShowAsync(), () => { }));

            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // It mirrors show: the middle callback returns HideAsync, which plays the widget's
            // "wrap" state.
            builder.AddPart(new PartBehavior(view, () => { }, () => _widget.HideAsync(), () => { }));

            base.OnBuildHide(builder, view, child);
        }
    }
}
