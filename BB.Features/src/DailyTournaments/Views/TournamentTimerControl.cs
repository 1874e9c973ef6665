/*
 * Shows a countdown as four single-digit text fields, two for hours and two for minutes. Each
 * update splits the TimeSpan into tens and units digits, and seconds are dropped. The constructor
 * shows zero until the first update.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/start", "timer.object")]
    public class TournamentTimerControl : UiControl, ITournamentTimerControl
    {
        private BitmapTextNode _tfH1;
        private BitmapTextNode _tfH2;
        private BitmapTextNode _tfM1;
        private BitmapTextNode _tfM2;

        public TournamentTimerControl(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            UpdateCountdown(TimeSpan.Zero);
        }

        public void UpdateCountdown(TimeSpan timeSpan)
        {
            // TotalHours is used, not Hours, so whole days are added to the hours. For example, 1
            // day, 2 hours and 5 minutes shows as 2, 6, 0, 5. At 100 hours or more, the tens field
            // holds more than one digit: 123 hours gives 12 and 3.
            int hr = (int) Math.Floor(timeSpan.TotalHours);
            // Minutes is the component from 0 to 59, so each minute digit stays a single digit.
            int min = timeSpan.Minutes;

            int h10 = hr / 10;
            int h1 = hr % 10;
            int m10 = min / 10;
            int m1 = min % 10;

            _tfH1.SetText(h10.ToString());
            _tfH2.SetText(h1.ToString());
            _tfM1.SetText(m10.ToString());
            _tfM2.SetText(m1.ToString());
        }

        protected override void InitializeComponents()
        {
            _tfH1 = _rootNode.FindById<BitmapTextNode>("tfH1");
            _tfH2 = _rootNode.FindById<BitmapTextNode>("tfH2");
            _tfM1 = _rootNode.FindById<BitmapTextNode>("tfM1");
            _tfM2 = _rootNode.FindById<BitmapTextNode>("tfM2");

            base.InitializeComponents();
        }
    }
}
