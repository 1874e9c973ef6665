/*
 * Shows and hides the maximized widget popup by crossfading, with the widget's own state
 * animations inserted into the showing sequence. The `newAnimation` flag chosen at construction is
 * passed to both `ShowAsync` and `HideAsync`, so show and hide always use the same animation set.
 */
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundMaximizedWidgetPopupBehavior : GenericShowingBehavior
    {
        #region Fields

        private readonly IWomenSoccerPreRoundMaximizedWidgetView _widget;
        private readonly bool _newAnimation;
        #endregion

        #region Constructors

        public WomenSoccerPreRoundMaximizedWidgetPopupBehavior(IWomenSoccerPreRoundMaximizedWidgetView widget, bool newAnimation = false)
        {
            _widget = widget;
            _newAnimation = newAnimation;

            ShowOptions = ShowingBehaviorOptions.Crossfade;

            FadeSettings = new FadeSettings(0);
        }

        #endregion

        /// <summary>
        /// The widget part is added before the base call, so it is registered ahead of any parts
        /// the base behaviour adds.
        /// </summary>
        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // Only the middle callback does work; it returns the widget's show task, so the part
            // can wait for the unwrap animation.
            builder.AddPart(new PartBehavior(view, () => { }, () => _widget.ShowAsync(_newAnimation), () => { }));

            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            builder.AddPart(new PartBehavior(view, () => { }, () => _widget.HideAsync(_newAnimation), () => { }));

            base.OnBuildHide(builder, view, child);
        }
    }
}
