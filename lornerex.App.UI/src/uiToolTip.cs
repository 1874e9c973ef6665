using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiToolTipManager
    {
        public uiToolTipWindow Window { get; set; }
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(600);
        public TimeSpan QuickSwitch { get; set; } = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Far in the past so the first tooltip never counts as a quick switch; half of MinValue
        /// keeps the subtraction in Tick from overflowing.
        /// </summary>
        private long lastHidden = long.MinValue / 2;
        public uiToolTipManager(uiToolTipWindow window)
        {
            Window = window;
        }

        public void Clear()
        {
            Window.ClearToolTips();
        }

        public void Write(string hint, SkiaSharp.SKColor color)
        {
            Window.Write(hint, color);
        }

        // State of the Pointer-Sweep, driven by BeginMove/SetCandidate/EndMove.
        private bool candidateFound;          // currently at least one sensible target under the pointer
        private uiObject? newCandidate;
        private string? newCandidateText;
        private uiObject? candidate;          // the target the current candidateText belongs to
        private string? candidateText;        // text of candidate
        private long candidateSince;          // when the tooltip arm-timer started
        private string? shownText;            // what is currently shown in the popup, null if nothing is shown
        private bool dismissed;               // user pressed a button/key for the current candidate
        private bool liveActive;              // the popup currently shows live status, suppress tooltips

        /// <summary>
        /// Whether the current pointer sweep has found something for the tooltip to show.
        /// </summary>
        internal bool CandidateFound => candidateFound;

        /// <summary>
        /// Starts gathering the tooltip candidate of a pointer move.
        /// </summary>
        internal void BeginMove()
        {
            // Reset before hit-testing so SetCandidate can detect the first caller of this sweep.
            candidateFound = false;
            newCandidate = null;
            newCandidateText = null;
        }

        /// <summary>
        /// Registers the candidate of the pointer sweep, the first one in z-order wins.
        /// </summary>
        internal void SetCandidate(uiObject? target, string text)
        {
            // Controls are visited from the top down, so the first call is the topmost one. A null
            // target with text still claims the sweep and blocks controls below it.
            if (candidateFound)
                return; // a control higher in the z-order has already claimed the pointer
            candidateFound = true;
            newCandidate = target;
            newCandidateText = text;
        }

        /// <summary>
        /// Finishes the pointer sweep, candidates changed reset the timer and maybe hides, then the arm-timer is evaluated.
        /// </summary>
        internal void EndMove()
        {
            var now = Environment.TickCount64;
            // Lines already present before a tooltip is shown are treated as live status; while
            // there are any, no tooltip appears.
            liveActive = Window.LineCount > 0;
            // A change of target or text restarts the delay and clears any dismissal. A still
            // pointer keeps the timer running.
            if (!ReferenceEquals(newCandidate, candidate) || newCandidateText != candidateText)
            {
                // Hide runs before the candidate changes so lastHidden records when the previous
                // tip disappeared, which allows a quick switch to the new target.
                Hide(now);
                candidate = newCandidate;
                candidateText = newCandidateText;
                candidateSince = now;
                dismissed = false;
            }
            Tick();
        }

        /// <summary>
        /// Dismisses the tooltip until the pointer leaves the target, a button press, key press or another control changing the window is the typical trigger.
        /// </summary>
        internal void Dismiss()
        {
            // Clears the window only if a tip is showing, so live lines in the popup are kept.
            if (shownText != null)
                Window.ClearToolTips();
            Hide(Environment.TickCount64);
            // Stays set until EndMove sees a different candidate, so a click keeps the tip away
            // while the pointer stays on the same control.
            dismissed = true;
        }

        /// <summary>
        /// Setzt den Tooltip-Timer fort und zeigt den Tooltip, sobald die Verzögerung abgelaufen ist.
        /// </summary>
        internal void Tick()
        {
            if (liveActive || dismissed || candidate == null || string.IsNullOrEmpty(candidateText))
                return;

            // Already shown: rewrite it only if the window was emptied elsewhere, never with a
            // second line.
            if (shownText != null)
            {
                // The popup was emptied externally (tooltip window invalidated), refresh the content.
                if (Window.LineCount == 0)
                    Window.Write(shownText, SKColors.White);
                return;
            }

            var now = Environment.TickCount64;
            long delay = (long)Delay.TotalMilliseconds;
            // A quick sweep across another control shows at once, a still pointer waits out the @Delay.
            bool quickSwitch = now - lastHidden <= (long)QuickSwitch.TotalMilliseconds;
            long elapsed = now - candidateSince;
            if (quickSwitch || elapsed >= delay)
            {
                Window.Write(candidateText, SKColors.White);
                shownText = candidateText;
                // Probably requests a redraw with no delay so the tip appears at once.
                uiEngine.Invalidate(0); // show the tooltip at once
            }
            else
            {
                // Probably asks for another redraw after the remaining time so Tick runs again;
                // 200 ms after arming with a 600 ms delay that is 400 ms.
                uiEngine.Invalidate((int)(delay - elapsed)); // arm the timer again
            }
        }

        /// <summary>
        /// Hides the tip, the @lastHidden timestamp drives the @QuickSwitch heuristic,
        /// hiding only counts if a tip was actually shown - otherwise a still unsettled pointer.
        /// </summary>
        private void Hide(long now)
        {
            // Only hiding a shown tip counts; passing over targets without a tip never makes a
            // quick switch possible.
            if (shownText != null)
                lastHidden = now;
            // The window is not cleared here; the caller decides, as in Dismiss.
            shownText = null; // no Clear here, the pointer might be gone already
        }
    }

    public class uiToolTipWindow : uiObject
    {
        private uiRoot root;

        public void ClearToolTips()
        {
            // Resets the count with the content, since Tick and EndMove read LineCount to decide
            // whether the popup is in use.
            IsVisible = false;
            Clear();
            LineCount = 0;
        }

        public int LineCount { get; private set; }

        public void UpdatePosition(SKPoint targetPoint, SKRect parentRect)
        {
            // Width is capped at 96 x cells or three quarters of the parent, whichever is smaller.
            float maxWidth = Math.Min(Style.Theme.XWidth * 96, parentRect.Width * 0.75f);
            SetSize(uiSizeMode.ContentOrFit, uiSizeMode.Content);
            Width.Request.Max = maxWidth;
            Height.Request.Max = parentRect.Height * 0.45f;
            VSpacing = 0;

            var wc = new uiSizeConstraint(maxWidth, false);
            // Measures against 40 percent of the parent height, while the size request allows 45
            // percent.
            var hc = new uiSizeConstraint(parentRect.Height * 0.4f, false);
            var mt = Measure(wc, hc);
            float margin = Style.Theme.XWidth * 2;
            // Negative when the tip would extend past the right edge, so it is shifted left by the
            // overflow; it is never shifted right.
            float x = parentRect.Width - (targetPoint.X + mt.Width + margin);
            if (x > 0)
                x = 0;

            float y = 0;
            // If the tip would reach the bottom margin it flips above the point, clearing the
            // point by a margin on each side.
            if (targetPoint.Y + mt.Height + margin > parentRect.Height - margin)
                y = -mt.Height - margin * 2;

            Place(targetPoint.X + x + margin, targetPoint.Y + y + margin, mt.Width, mt.Height);
        }

        public void Write(string text, SKColor color)
        {
            // Every Write adds a line and makes the window visible; ClearToolTips is the only
            // reset.
            IsVisible = true;
            LineCount += 1;
            uiText tb = Add<uiText>();
            tb.Padding = new uiThickness(0);
            tb.LayoutBehavior.LayoutType = uiLayoutType.Flow;
            tb.LayoutBehavior.Flow.LineEnd = true;
            tb.Width.Request.Min = 1;
            tb.Height.Request.Min = 1;
            tb.ColorForeground = color;
            tb.Text = text;
        }

        public uiToolTipWindow(uiRoot root) : base(null, null)
        {
            this.root = root;
            IsVisible = false;
            LayoutBehavior.LayoutType = uiLayoutType.Absolute;
            // Placeholder position until UpdatePosition places the tip near the pointer.
            MoveTo(100, 100);
            Padding = ParseThickness("2x");
            // Alpha 200 of 255 is about 78 percent opaque black, which fits the white text that
            // Tick writes.
            ColorBackground = SKColors.Black.WithAlpha(200);
        }
    }
}
