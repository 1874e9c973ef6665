/*
 * Renders a closing-soon banner as a number plus a unit label chosen by count. SetTimeLeft turns
 * seconds into whole hours, then shows days if at least one full day remains and hours otherwise.
 * InitializeComponents must run first, since it resolves the banner and both text nodes from the
 * scene.
 */
namespace BB.Features.Badges.Views
{
    using System;
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;
    using BB.Utils;

    [SceneResource("builtin/features/badges/closing_soon", "scene.object")]
    public class ClosingSoonBadgeView : UiControl, IClosingSoonBadgeView
    {
        /// <summary>
        /// Singular and plural forms passed together to Humanizer.ToQuantity, which picks one from
        /// the count.
        /// </summary>
        private const string DayLeft = "Day Left!";
        private const string DaysLeft = "Days Left!";
        private const string HourLeft = "Hour Left!";
        private const string HoursLeft = "Hours Left!";
        
        private ControlNode _banner;
        private BitmapTextNode _tf_num;
        private BitmapTextNode _tf_sub;

        public ClosingSoonBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        /// <summary>
        /// Rounds up to whole hours first, so 3601 seconds shows "2 Hours Left!" and 86401 seconds
        /// (25 hours) shows "1 Day Left!".
        /// </summary>
        public void SetTimeLeft(long timeLeftSeconds)
        {
            // Example: 5400 seconds is 1.5 hours, which rounds up to 2 hours. Zero seconds gives a
            // zero duration, which falls to the hours branch and shows 0.
            var duration = TimeSpan.FromHours(Math.Ceiling(TimeSpan.FromSeconds(timeLeftSeconds).TotalHours));

            // Any duration of 24 hours or more shows whole days; the leftover hours are dropped,
            // so 47 hours shows 1 day.
            if (duration.Days >= 1)
            {
                _tf_num.SetText(duration.Days.ToString());
                _tf_sub.SetText(Humanizer.ToQuantity(duration.Days, DayLeft, DaysLeft));
            }
            else
            {
                // Reached only when Days is 0, so for positive input Hours runs from 1 to 23;
                // 82800 seconds shows 23.
                _tf_num.SetText(duration.Hours.ToString());
                _tf_sub.SetText(Humanizer.ToQuantity(duration.Hours, HourLeft, HoursLeft));
            }
        }
        
        protected override void InitializeComponents()
        {
            _banner = _rootNode.FindById<ControlNode>("banner");
            // Both text nodes are looked up under the banner, so the banner must be found first.
            _tf_num = _banner.FindById<BitmapTextNode>("tf_num");
            _tf_sub = _banner.FindById<BitmapTextNode>("tf_sub");
                
            base.InitializeComponents();
        }
    }
}
