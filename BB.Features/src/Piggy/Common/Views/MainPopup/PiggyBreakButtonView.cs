/*
 * Purchase button widget that relays its inner "purchase" button's clicks as ButtonClicked and, on
 * SetData, shows a countdown to the end of the piggy feature timer or disables the countdown
 * container when that timer is absent.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Linq;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    [SceneResource("dynamic/features/piggy/popups/main", "purchase_button.object")]
    class PiggyBreakButtonView : UiControl, IPiggyBreakButtonView
    {
        /// <summary>
        /// Countdown built by the last SetData; it is disposed at the start of each SetData call.
        /// </summary>
        private Countdown _timer;

        public event Action ButtonClicked = () => { };

        public PiggyBreakButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            ((AbstractButtonNode)rootNode.FindById<ButtonNode>("purchase")).Clicked += () => { ButtonClicked(); };
        }

        public void SetData(Models.Piggy.PiggyInfoModel data)
        {
            // Disposing first keeps repeated SetData calls from leaving an earlier countdown
            // running alongside the new one.
            _timer.DisposeIfNotNull();
            // Only the timer of type PiggyFeature drives this button; other timer types in the
            // list are ignored.
            var currentTimer = data.Timers.FirstOrDefault(t => t.Type == Communication.Dto.PiggyTimerType.PiggyFeature);
            if (currentTimer != null)
                PiggyViewsUtils.TryCreateTimer(Content, currentTimer.EndDate.ToDateTime(), "countdown_cont", out _timer);
            else
                PiggyViewsUtils.TryDisableTimer(Content, "countdown_cont");
        }
    }
}
